/*
 * Keeps a translation table in memory as a list of entities, each holding one localization per
 * language, loaded lazily from an XML file and written back by Save. DataEntities finds the file
 * in order: XMLPath.txt beside the assembly, then the stored setting, then a path derived from the
 * licence path. Entities reads that file on first access, and Languages is then derived from the
 * first entity's localizations. Lookups turn a language name into a position with GetLanguageIndex
 * and compare that localization across all entities, trying [VAR] patterns whose numbers carry
 * over into the translation when no literal text matches. Edits set Dirty, while AddLanguage,
 * RemoveLanguage, RemoveEntities and the Languages setter call Save themselves.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using TalvaVio;

namespace CalteNix
{
    [Serializable]
    public class Trans
    {
        /// <summary>
        /// Placeholder stored as a localization value for a language that has no text yet; lookups
        /// treat it as a missing translation, and new languages or entities are filled with it.
        /// </summary>
        public const string NOT_TRANSLATED = "NOT TRANSLATED";

        /// <summary>
        /// Scratch builder that VarStringValue replaces each time it assembles a result.
        /// </summary>
        private System.Text.StringBuilder sb;
        
        /// <summary>
        /// Settings object whose DatabasePath keeps the resolved XML path between runs; every
        /// assignment here is followed by Save on it.
        /// </summary>
        TalvaVio.Properties.Settings mySettings = new TalvaVio.Properties.Settings();
        /// <summary>
        /// Set to true only when the path came from XMLPath.txt and that file existed.
        /// </summary>
        internal bool bXMLPathFromFile = false;
        /// <summary>
        /// Cached XML path; an empty string means it has not been resolved yet.
        /// </summary>
        private string _dataEntities = "";
        public string DataEntities
        {
            get
            {
               try
                {
                    // Resolution runs only while the cache is empty, so once a path is found later
                    // reads return it unchanged.
                    if (_dataEntities == "")
                    {
                        //path to xml file can be defined in XMLPath.txt in executable directory
                        string sPathFile = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "XMLPath.txt");
                        if (File.Exists(sPathFile))
                        {
                            string[] sXMLPath = File.ReadAllLines(sPathFile);
                            string sXMLPath_Internal = "";
                            if (sXMLPath.Length > 0)
                            {
                                // Only the first line of XMLPath.txt is used, combined with the
                                // assembly directory, so a relative entry such as ..\Data\T.xml
                                // beside C:\App\bin becomes C:\App\Data\T.xml. A rooted entry
                                // replaces the directory entirely, because Path.Combine returns a
                                // rooted second argument as is.
                                sXMLPath_Internal = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), sXMLPath[0]));
                            }
                            // Only an existing file is accepted, and it is written to the settings
                            // so that later runs without XMLPath.txt still find it.
                            if (sXMLPath_Internal != null && File.Exists(sXMLPath_Internal))
                            {
                                _dataEntities = sXMLPath_Internal;
                                mySettings.DatabasePath = _dataEntities;
                                mySettings.Save();
                                bXMLPathFromFile = true;
                                return _dataEntities;
                            }
                            else _dataEntities = "";
                        }
                        // Second choice is the stored setting, which is dropped if its file no
                        // longer exists.
                        _dataEntities = mySettings.DatabasePath;
                        if (!File.Exists(_dataEntities)) _dataEntities = "";
                    }
                }
                catch
                {
                    // Any exception while reading XMLPath.txt or the settings falls through to the
                    // default path below.
                    _dataEntities = "";
                }
                if (_dataEntities == "")
                {
                    // Last fallback takes the licence file's directory and replaces Licencing with
                    // the data file name; for a licence in C:\P\Licencing this gives
                    // C:\P\Data\TranslationsEntities.xml. This path is not checked for existence.
                    _dataEntities = Path.GetDirectoryName(TORDARIX_Utility.LicencePath).Replace("Licencing", "Data\\TranslationsEntities.xml");
                }

                return _dataEntities;
            }
            set
            {
                // Persists the new path immediately, but an already loaded Entities list is kept
                // and not re-read from it.
                _dataEntities = value;
                mySettings.DatabasePath = _dataEntities;
                mySettings.Save();
            }
        }
        List<FX64Entity> _entities = null;
        public List<FX64Entity> Entities
        {
            get
            {
                // The file is read only on first access; after that the cached list is returned
                // even if DataEntities changes.
                if (_entities == null)
                {
                    if (File.Exists(DataEntities))
                    {
                        _entities = TORDARIX_Serialization.readXML<List<FX64Entity>>(DataEntities);
                    }
                    else
                    {
                        _entities = null;
                    }
                    // Callers such as Save and GetTranslatedString read Count directly, so a
                    // missing or unreadable file gives an empty list here instead of null.
                    if (_entities == null)
                    {
                        //readXML did not return an object (file probably either empty or malformed)
                        _entities = new List<FX64Entity>();
                    }
                }
                return _entities;
            }
            set
            {
                _entities = value;
            }
        }

        List<String> _languages = null;
        public List<String> Languages
        {
            get
            {
                try
                {
                    // Built once from the first entity, so each language's position in this list
                    // matches its localization index in that entity.
                    if (_languages == null)
                    {
                        _languages = new List<string>();
                        // With no entities, Entities[0] throws and the catch below installs the
                        // default pair.
                        _languages.AddRange(Entities[0].Localizations.Select(loc => loc.LangCode));
                    }
                    // With no languages found, the English and German defaults are used and also
                    // become the current source and target.
                    if (_languages.Count == 0)
                    {
                        _languages.Add("English");
                        _languages.Add("German");
                        TORDARIX_Utility.SourceLanguage = "English";
                        TORDARIX_Utility.TargetLanguage = "German";
                    }
                    else if(_languages.Count == 1)
                    {
                        // With one language, the other default is added as the target; the source
                        // language setting stays as it was.
                        if(_languages[0] == "English")
                        {
                            _languages.Add("German");
                            TORDARIX_Utility.TargetLanguage = "German";
                        }
                        else
                        {
                            _languages.Add("English");
                            TORDARIX_Utility.TargetLanguage = "English";
                        }
                    }
                    return _languages;
                }
                catch (Exception ex)
                {
                    // Any failure logs the exception and resets to the same defaults as the empty
                    // case.
                    TORDARIX_Utility.Log(ex.ToString());
                    _languages = new List<string>();
                    _languages.Add("English");
                    _languages.Add("German");
                    TORDARIX_Utility.SourceLanguage = "English";
                    TORDARIX_Utility.TargetLanguage = "German";
                    return _languages; 
                }
            }
            set
            {
                // Save writes only the entity list, so the assigned language list itself lives
                // only in this field.
                _languages = value;
                Save();
            }
        }

        /// <summary>
        /// Set by the editing methods and cleared by Save once its write step completes without an
        /// exception.
        /// </summary>
        bool _dirty = false;
        public bool Dirty
        {
            get
            {
                return _dirty;
            }
            set
            {
                _dirty = value;
            }
        }

        /// <summary>
        /// Writes Entities to the cached path, falling back to a folder under common application
        /// data when no path has been resolved.
        /// </summary>
        public void Save()
        {
            try
            {
                // Checks the field rather than the DataEntities property, so if the property was
                // never read the common application data path is used.
                if (_dataEntities == "")
                {
                    _dataEntities = Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), "TORDARIX Software Solutions\\CalteNix\\Data\\TranslationsEntities.xml");
                    
                }
                if (!Directory.Exists(Path.GetDirectoryName(_dataEntities))) Directory.CreateDirectory(Path.GetDirectoryName(_dataEntities));
            }
            catch (Exception ex)
            {
                // A failure while creating the folder only shows a message; the write below is
                // still attempted.
                MessageBox.Show(ex.Message, ex.StackTrace);
            }
            try
            {
                // An empty list is not written, which leaves the existing file as it was, yet
                // Dirty is still cleared.
                if (Entities != null && Entities.Count > 0)
                {
                    TORDARIX_Serialization.writeXML<List<FX64Entity>>(Entities, _dataEntities);
                }
                Dirty = false;
            }
            catch (Exception ex) { TORDARIX_Utility.Log(ex.ToString()); };
        }
        /// <summary>
        /// Writes the list to another file without changing DataEntities or Dirty; any failure
        /// shows a warning instead of throwing.
        /// </summary>
        public void SaveAs(string argFileName)
        {
            try
            {
                TORDARIX_Serialization.writeXML<List<FX64Entity>>(Entities, argFileName);
            }
            catch 
            {
                MessageBox.Show("Error during file save...", "CalteNix", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        public void AddLanguage(string NewLanguage)
        {
            // Empty names and languages already present are ignored, and in those cases nothing is
            // saved.
            if (NewLanguage == "") return;
            if (!Languages.Contains(NewLanguage))
            {
                ///Must add new language to all entities that are currently in Entity list, so that all 
                ///Languages have the same amount of Localizations
                Languages.Add(NewLanguage);
                try
                {
                    foreach (FX64Entity ent in Entities)
                    {
                        // Neutral entities receive the text of the current source language for the
                        // new language, looked up by that language's index.
                        if (ent.GetType(this) == "NEUTRAL")
                        {
                            ent.AddNewLocalization(NewLanguage, ent.Localizations[GetLanguageIndex(TORDARIX_Utility.SourceLanguage)].Value, TORDARIX_Utility.UserName);
                        }
                        ent.AddNewLocalization(NewLanguage, Trans.NOT_TRANSLATED, TORDARIX_Utility.UserName);
                    }
                }
                catch (Exception ex)
                {
                    // An exception stops the loop partway; the language stays in Languages and
                    // Save still runs.
                    TORDARIX_Utility.Log(ex.ToString());
                }
                Save();
            }
        }

        public void RemoveLanguage(string LanguageToRemove)
        {
            #region check if Entities exist. If yes, delete line in localization
            bool bRemoveAll = false;
            // The index is taken before anything changes, because GetLanguageIndex reads the first
            // entity's localizations, which the loop below shrinks.
            int iRemoveIndex = GetLanguageIndex(LanguageToRemove);
            foreach (FX64Entity ent in Entities)
            {
                ent.Localizations.RemoveAt(iRemoveIndex);
                // Once removing a localization leaves an entity with none, the loop stops and the
                // entity list is replaced by an empty one.
                if (ent.Localizations.Count == 0)
                {
                    bRemoveAll = true;
                    break;
                }
            }
            if (bRemoveAll) Entities = new List<FX64Entity>(); 
            #endregion

            #region remove language itself from list of languages
            // Removes the first entry equal to the name and stops.
            for (int i = 0; i < Languages.Count; i++)
            {
                if (Languages[i] == LanguageToRemove)
                {
                    Languages.Remove(Languages[i]);
                    break;
                }
            } 
            #endregion

            Save();
        }

        public string VarStringValue(string sOrigin, string sSourceVarString, string sTargetVarString)
        {
            // An empty target yields an empty string, which callers read as no match, while the
            // placeholder is passed straight through.
            if (sTargetVarString == "")
                return "";
            else if (sTargetVarString == NOT_TRANSLATED)
                return NOT_TRANSLATED;
            else
            {
                //order sSourceVarString from longest to shortest lenght...
                string[] StringVar_Out = sSourceVarString.Split(new[] { "[VAR]", "[var]" }, StringSplitOptions.None);
                string[] StringVar_In = sTargetVarString.Split(new[] { "[VAR]", "[var]" }, StringSplitOptions.None);
                // Source parts are ordered longest first because String.Split, when several
                // separators match at the same position, uses the first one listed, so a longer
                // literal is not cut by a shorter one it contains.
                string[] StringVar_OutList = StringVar_Out.OrderByDescending(sPart => sPart.Length).ToArray();

                // Splitting the actual text on the pattern's literal parts leaves only the
                // variable values. For the pattern "Page [VAR] of [VAR] total" and the text "Page
                // 3 of 10 total", the result is 3 and 10.
                string[] StringValues_Out = sOrigin.Split(StringVar_OutList, StringSplitOptions.RemoveEmptyEntries);

                //are the resulting split variables in sOrigin all numbers, if no array Values are given
                if (StringValues_Out.Length == 0)
                    return "";

                // Every extracted value must be numeric, so text in a variable slot rejects the
                // pattern.
                foreach (string sPart in StringValues_Out)
                {
                    if (!Microsoft.VisualBasic.Information.IsNumeric(sPart))
                        return "";
                }
                if (StringVar_Out.Length == 0) return "";

                // Each literal part only has to occur somewhere in the text; their order is
                // checked by MatchingVarDefinition, not here.
                bool bFoundInText = true;
                foreach (string sString in StringVar_Out)
                {
                    if (!sOrigin.Contains(sString))
                    {
                        bFoundInText = false;
                    }
                    else
                    {
                    }
                }
                if (bFoundInText)
                {
                    if (sTargetVarString == NOT_TRANSLATED)
                        return NOT_TRANSLATED;
                    //build the input String.......
                    sb = new System.Text.StringBuilder();
                    int i;
                    // Target parts and values alternate in order. With the target "Seite [VAR] von
                    // [VAR] gesamt", the example above gives "Seite 3 von 10 gesamt". Values
                    // beyond the number of target parts are dropped.
                    for (i = 0; i < StringVar_In.Length; i++)
                    {
                        sb.Append(StringVar_In[i]);
                        if (StringValues_Out.Length > i) sb.Append(StringValues_Out[i]);
                    }

                    return sb.ToString();
                }
                else return "";
            }
        }
        /// <summary>
        /// Returns the target-language text for SourceString and reports the outcome through
        /// status. Literal matches are tried first, then [VAR] patterns. When nothing usable is
        /// found, it returns either the source text or an empty string, depending on
        /// ReturnNotTranslated.
        /// </summary>
        public string GetTranslatedString(string SourceString, string SourceLanguage, string TargetLanguage, bool ReturnNotTranslated, ref TalvaVio.LogTranslationItem.LogTranslationStatus status)
        {
            string retValue = "";
            // An empty table reports EmptyObject and returns an empty string.
            if(Entities.Count == 0)
            {
                status = TalvaVio.LogTranslationItem.LogTranslationStatus.EmptyObject;
                return "";
            }
            // Numeric input is returned unchanged as neutral text, so numbers are never looked up.
            if(Microsoft.VisualBasic.Information.IsNumeric(SourceString))
            {
                status = TalvaVio.LogTranslationItem.LogTranslationStatus.NeutralText;
                return SourceString;
            }
            int iLangCode_In = GetLanguageIndex(SourceLanguage);
            int iLangCode_Out = GetLanguageIndex(TargetLanguage);
            // The loop only checks that SourceLanguage is a known language; its body runs once for
            // each entry equal to that name.
            for (int i = 0; i < Languages.Count; i++)
            {
                if (Languages[i] == SourceLanguage)
                {
                    //search through all entities for match of SourceString =  StringIn
                    try
                    {
                        int j = 0;
                        for (j = 0; j < Entities.Count; j++)
                        {
                            // Matches either the exact text or the text with surrounding
                            // whitespace trimmed on both sides.
                            if (Entities[j].Localizations[iLangCode_In].Value == SourceString || Entities[j].Localizations[iLangCode_In].Value.Trim() == SourceString.Trim())
                            {
                                // When ReturnNotTranslated is false, a missing or placeholder
                                // target returns the source text, so callers can display it.
                                if (!ReturnNotTranslated) if (Entities[j].Localizations.Count <= iLangCode_Out || Entities[j].Localizations[iLangCode_Out].Value == NOT_TRANSLATED)
                                {
                                    status = TalvaVio.LogTranslationItem.LogTranslationStatus.MissingTranslation;
                                    return SourceString;
                                }
                                // Entities whose GetType result is neutral, compared without
                                // regard to case, report NeutralText; all others report a
                                // successful translation.
                                status = Entities[j].GetType(this).ToLower() == "neutral" ? TalvaVio.LogTranslationItem.LogTranslationStatus.NeutralText: TalvaVio.LogTranslationItem.LogTranslationStatus.SuccessfulTranslation;
                                return Entities[j].Localizations[iLangCode_Out].Value;
                            }
                        }
                        // A second pass, reached only when no literal match was found, tries
                        // entities of type [VAR] in list order.
                        for (j = 0; j < Entities.Count; j++)
                        {
                            if (Entities[j].GetType(this) == "[VAR]")
                            {
                                if (MatchingVarDefinition(SourceString, Entities[j].Localizations[iLangCode_In].Value))
                                {
                                    //retrieve the translated variable string, if it exists
                                    if (Entities[j].Localizations.Count > iLangCode_Out)
                                    {
                                        retValue = VarStringValue(SourceString, Entities[j].Localizations[iLangCode_In].Value, Entities[j].Localizations[iLangCode_Out].Value);
                                        if (retValue == "")
                                        {
                                            // Retries with the trimmed source, since surrounding
                                            // spaces can leave values that are not numeric.
                                            retValue = VarStringValue(SourceString.Trim(), Entities[j].Localizations[iLangCode_In].Value, Entities[j].Localizations[iLangCode_Out].Value);
                                        }
                                    }
                                    else
                                    {
                                        // An entity with no localization at the target index is
                                        // treated like an untranslated one.
                                        retValue = NOT_TRANSLATED;
                                    }
                                    if (retValue == NOT_TRANSLATED)
                                    {
                                        if (ReturnNotTranslated)
                                        {
                                            status = TalvaVio.LogTranslationItem.LogTranslationStatus.MissingTranslation;
                                            return NOT_TRANSLATED;
                                        }
                                        else
                                        {
                                            status = TalvaVio.LogTranslationItem.LogTranslationStatus.MissingTranslation;
                                            // With ReturnNotTranslated false, the source pattern
                                            // is applied to its own text, which rebuilds the
                                            // source string from the extracted numbers.
                                            return VarStringValue(SourceString, Entities[j].Localizations[iLangCode_In].Value, Entities[j].Localizations[iLangCode_In].Value);
                                        }
                                    }
                                    else if (retValue != "")
                                    {
                                        // An empty result means this pattern did not fit, and the
                                        // loop continues with the next [VAR] entity.
                                        status = TalvaVio.LogTranslationItem.LogTranslationStatus.SuccessfulTranslation;
                                        return retValue;
                                    }
                                }
                            }
                        }
                        
                    }
                    catch (Exception ex)
                    {
                        // Exceptions are shown to the user and then fall through to the not-found
                        // result below.
                        MessageBox.Show(ex.ToString());
                    }
                }//end if language match
            }//end for all languages
            // Nothing matched: the source text is returned when ReturnNotTranslated is false,
            // otherwise an empty string.
            if (!ReturnNotTranslated)
            {
                status = TalvaVio.LogTranslationItem.LogTranslationStatus.MissingTranslation;
                return SourceString;
            }
            else
            {
                status = TalvaVio.LogTranslationItem.LogTranslationStatus.MissingTranslation;
                return "";
            }
        }

        /// <summary>
        /// Checks that SourceString fits a [VAR] pattern: each literal part must appear in order
        /// after the previous one, and whatever lies between them or after the last one must be
        /// numeric or blank.
        /// </summary>
        private bool MatchingVarDefinition(string SourceString, string SourceLanguageVarString)
        {
            string[] SourceLanguageVarParts = SourceLanguageVarString.Split(new[] { "[VAR]", "[var]" }, StringSplitOptions.RemoveEmptyEntries);
            int iOrigin;
            string sOrigin;

            sOrigin = SourceString;
            foreach (string sSourceLang in SourceLanguageVarParts)
            {
                if (!sOrigin.Contains(sSourceLang))
                    return false;
                else
                {
                    // With "Page 3 of 10 total", the literal "Page " is found at 0, so there is no
                    // prefix to check. The literal " of " is then found after the prefix 3, and "
                    // total" after the prefix 10.
                    iOrigin = sOrigin.IndexOf(sSourceLang);
                    if (iOrigin > 0)
                    {
                        if (!Microsoft.VisualBasic.Information.IsNumeric(sOrigin.Substring(0, iOrigin).Trim()))
                            return false;
                    }
                    // Only the text after the matched literal is searched next, which enforces the
                    // order of the parts.
                    sOrigin = sOrigin.Substring(iOrigin + sSourceLang.Length);
                }
            }
            /// check Ending of SourceString -> must be Numeric
            if (sOrigin.Trim().Length > 0)
            {
                // Trailing text must be numeric or blank; a pattern that is only [VAR] therefore
                // accepts a number or whitespace alone.
                if (!Microsoft.VisualBasic.Information.IsNumeric(sOrigin.Trim()))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Updates the target text of the first entity whose source text matches exactly
        /// (untrimmed), or appends a new entity when there is no match.
        /// </summary>
        public void SetTranslatedString(string SourceString, string SourceLanguage, string TargetString, string TargetLanguage, string ModifiedBy)
        {
            try
            {
                for (int i = 0; i < Languages.Count; i++)
                {
                    if (Languages[i] == SourceLanguage)
                    {
                        //search through all entities for match of SourceString = StringIn
                        for (int j = 0; j < Entities.Count; j++)
                        {
                            // GetLanguageIndex is called again for every entity and every
                            // assignment, and the result depends on the first entity's
                            // localization order.
                            if (Entities[j].Localizations[GetLanguageIndex(SourceLanguage)].Value == SourceString)
                            {
                                //match found
                                Entities[j].Localizations[GetLanguageIndex(TargetLanguage)].Value = TargetString;
                                Entities[j].Localizations[GetLanguageIndex(TargetLanguage)].LastModifiedBy = ModifiedBy;
                                // An update in place returns at once; only the create path below
                                // sets Dirty.
                                return;
                            }
                        }
                    }
                }
                //does not exist, so create it...
                FX64Entity TranslationEntity = new FX64Entity();
                // The new entity gets one localization per entry in Languages, in that order, so
                // its indexes line up with the others. A source or target language missing from
                // Languages gets no slot.
                foreach (string sLang in Languages)
                {
                    if (sLang == SourceLanguage)
                        TranslationEntity.AddNewLocalization(SourceLanguage, SourceString, ModifiedBy);
                    else if (sLang == TargetLanguage)
                        TranslationEntity.AddNewLocalization(TargetLanguage, TargetString, ModifiedBy);
                    else
                        TranslationEntity.AddNewLocalization(sLang, NOT_TRANSLATED, ModifiedBy);
                }
                Entities.Add(TranslationEntity);
                Dirty = true;
            }
            catch (Exception ex)
            {
                // Shows the inner exception's message when there is one.
                MessageBox.Show((ex.InnerException ?? ex).Message, "CalteNix", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// argLanguages and argTranslatedStrings are paired by index, and each call handles one
        /// entity's worth of strings.
        /// </summary>
        private void SetTranslatedStrings(string[] argLanguages, string[] argTranslatedStrings, string argModifiedBy, OverwriteRulesEnum overwriteRules)
        {
            try
            {
                bool bEntityFound = false;
                for (int i = 0; i < Entities.Count; i++)
                {
                    foreach (FX64Localization loc in Entities[i].Localizations)
                    {
                        for (int argLang = 0; argLang < argLanguages.Length; argLang++)
                        {
                            // An entity matches when any of its localizations equals the string
                            // given for that language, ignoring blanks and placeholders. The first
                            // match found wins.
                            if (loc.LangCode == argLanguages[argLang] && loc.Value == argTranslatedStrings[argLang] && loc.Value != NOT_TRANSLATED && loc.Value != "")
                            {
                                bEntityFound = true;
                                // Under NeverOverwrite an existing entity is left untouched and
                                // nothing is marked dirty.
                                if (overwriteRules == OverwriteRulesEnum.NeverOverwrite) 
                                    return;
                                InsertStringsInEntity(Entities[i], argLanguages, argTranslatedStrings, argModifiedBy, overwriteRules);
                                Dirty = true;
                                return;
                            }
                        }
                    }
                }

                if (!bEntityFound)
                {
                    var NewEntity = new FX64Entity();
                    // Every slot starts as the placeholder, so InsertStringsInEntity writes the
                    // given strings whatever the overwrite rule is.
                    foreach (var lang in Languages) { NewEntity.AddNewLocalization(lang, Trans.NOT_TRANSLATED, argModifiedBy); }
                    InsertStringsInEntity(NewEntity, argLanguages, argTranslatedStrings, argModifiedBy, overwriteRules);
                    Entities.Add(NewEntity);
                    Dirty = true;
                }
                
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "CalteNix", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Localizations are found by language code rather than by index. OverwriteAll replaces any
        /// value, and the other rules replace only empty or placeholder values.
        /// </summary>
        private void InsertStringsInEntity(FX64Entity ent, string[] argLanguages, string[] argTranslatedStrings, string argModifiedBy, OverwriteRulesEnum overwriteRules)
        {
            for (int argLang = 0; argLang < argLanguages.Length; argLang++)
            {
                var match = ent.Localizations.FirstOrDefault(item => { return item.LangCode == argLanguages[argLang]; });
                if (match != null)
                {
                    if (overwriteRules == OverwriteRulesEnum.OverwriteAll ||
                        match.Value == "" || match.Value == Trans.NOT_TRANSLATED)
                    {
                        // An empty given string, or a language with no string at its index, stores
                        // the placeholder instead.
                        match.Value = (argLang < argTranslatedStrings.Length && argTranslatedStrings[argLang] != "") ? 
                            argTranslatedStrings[argLang] : 
                            Trans.NOT_TRANSLATED;
                        match.LastModifiedBy = argModifiedBy;
                        match.LastModified = DateTime.Now;
                    }
                }
                else
                {
                    // A language the entity lacks is appended at the end of its localization list.
                    ent.Localizations.Add(new FX64Localization(argLanguages[argLang], argTranslatedStrings[argLang], argModifiedBy));
                }
            }
        }

        public void ImportMultipleStrings(List<string> argLanguages, List<List<string>> argAllTranslatedStrings, string argModifiedBy, OverwriteRulesEnum overwriteRules)
        {
            // Rows are handled in sequence, so a later row can match an entity created by an
            // earlier one. Nothing is saved here; Dirty marks the change.
            foreach (var argTranslatedStrings in argAllTranslatedStrings)
            {
                SetTranslatedStrings(argLanguages.ToArray(), argTranslatedStrings.ToArray(), argModifiedBy, overwriteRules);
            }
        }

        /// <summary>
        /// Adds a new TranslationElement to the Entities List.
        /// </summary>
        /// <param name="NewString"></param>
        /// <param name="SrcLanguage"></param>
        /// <param name="bNeutral"></param>
        public void AddNewString(string NewString, string SrcLanguage, bool bNeutral, string Translation = "", string TarLanguage = "")
        {
            // Empty text, and text already stored exactly for SrcLanguage, are ignored.
            if (NewString == "") return;
            if (EntityExists(NewString, SrcLanguage)) return;
            FX64Entity NewTranslationElement = new FX64Entity();
            bool bSrcLang_Added = false;
            bool bTarLang_Added = false;
            foreach (string sLang in Languages)
            {
                if (sLang == SrcLanguage)
                {
                    NewTranslationElement.AddNewLocalization(SrcLanguage, NewString, TORDARIX_Utility.UserName);
                    bSrcLang_Added = true;
                }
                else
                {
                    // When both a translation and a target are given, the target slot gets the
                    // translation. Every other language gets a copy of the text if bNeutral is
                    // set, or the placeholder otherwise.
                    if(TarLanguage != "" && Translation != "")
                        if(sLang == TarLanguage)
                        {
                            NewTranslationElement.AddNewLocalization(TarLanguage, Translation, TORDARIX_Utility.UserName);
                            bTarLang_Added = true;
                        }
                        else
                        {
                            if (bNeutral)
                                NewTranslationElement.AddNewLocalization(sLang, NewString, TORDARIX_Utility.UserName);
                            else
                                NewTranslationElement.AddNewLocalization(sLang, Trans.NOT_TRANSLATED, TORDARIX_Utility.UserName);
                        }
                    else
                    {
                        if (bNeutral)
                            NewTranslationElement.AddNewLocalization(sLang, NewString, TORDARIX_Utility.UserName);
                        else
                            NewTranslationElement.AddNewLocalization(sLang, Trans.NOT_TRANSLATED, TORDARIX_Utility.UserName);
                    }
                }

            }
            // An unknown source language is first added with AddLanguage, which extends existing
            // entities and saves before this element joins the list.
            if (!bSrcLang_Added)
            {
                AddLanguage(SrcLanguage);
                NewTranslationElement.AddNewLocalization(SrcLanguage, NewString, TORDARIX_Utility.UserName);
            }
            // Runs whenever a target language was named but no slot was filled for it in the loop
            // above.
            if(TarLanguage != "" && !bTarLang_Added)
            {
                AddLanguage(TarLanguage);
                NewTranslationElement.AddNewLocalization(TarLanguage, Translation, TORDARIX_Utility.UserName);
            }
            Entities.Add(NewTranslationElement);
            Dirty = true;
        }

        /// <summary>
        /// With entities present, the position comes from the first entity's localizations, and a
        /// language it lacks makes First throw, which returns -1. Without entities, the position
        /// comes from Languages, which also gives -1 for an unknown name.
        /// </summary>
        public int GetLanguageIndex(string argLanguage)
        {
            try
            {
                if (Entities.Count > 0)
                    return Entities[0].Localizations.IndexOf(Entities[0].Localizations.First(item => item.LangCode == argLanguage));
                else
                    return Languages.IndexOf(argLanguage);
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// This Method can be used check, if SourceString/SourceLanguage is already on file....
        /// </summary>
        /// <param name="SourceString"></param>
        /// <param name="SourceLanguage"></param>
        /// <param name="TargetLanguage"></param>
        public bool EntityExists(string SourceString, string SourceLanguage, string TargetLanguage)
        {
            // Follows the same two passes as GetTranslatedString, but returns true only where that
            // method would find a usable translation, and false for missing or placeholder
            // targets.
            string retValue = "";
            int iLangCode_In = GetLanguageIndex(SourceLanguage);
            int iLangCode_Out = GetLanguageIndex(TargetLanguage);
            for (int i = 0; i < Languages.Count; i++)
            {
                if (Languages[i] == SourceLanguage)
                {
                    //search through all entities for match of SourceString =  StringIn
                    try
                    {
                        int j = 0;
                        for (j = 0; j < Entities.Count; j++)
                        {
                            if (Entities[j].Localizations[iLangCode_In].Value == SourceString || Entities[j].Localizations[iLangCode_In].Value.Trim() == SourceString.Trim())
                            {
                                // The literal here has the same text as NOT_TRANSLATED.
                                if (Entities[j].Localizations.Count <= iLangCode_Out || Entities[j].Localizations[iLangCode_Out].Value == "NOT TRANSLATED")
                                {
                                    return false;
                                }
                                else
                                    return true;
                            }
                        }
                        for (j = 0; j < Entities.Count; j++)
                        {
                            if (Entities[j].GetType(this) == "[VAR]")
                            {
                                if (MatchingVarDefinition(SourceString, Entities[j].Localizations[iLangCode_In].Value))
                                {
                                    //retrieve the translated variable string, if it exists
                                    if (Entities[j].Localizations.Count > iLangCode_Out)
                                    {
                                        retValue = VarStringValue(SourceString, Entities[j].Localizations[iLangCode_In].Value, Entities[j].Localizations[iLangCode_Out].Value);
                                        if (retValue == "")
                                        {
                                            retValue = VarStringValue(SourceString.Trim(), Entities[j].Localizations[iLangCode_In].Value, Entities[j].Localizations[iLangCode_Out].Value);
                                        }
                                    }
                                    else
                                    {
                                        retValue = NOT_TRANSLATED;
                                    }

                                    if (retValue == NOT_TRANSLATED)
                                    {
                                        return false;
                                    }
                                    else if (retValue != "")
                                    {
                                        return true;
                                    }
                                }
                            }
                        }


                    }
                    catch (Exception ex)
                    {
                        // Exceptions are shown, and the method then returns false.
                        MessageBox.Show(ex.ToString());
                    }
                }//end if language match
            }//end for all languages
            return false;
        }

        /// <summary>
        /// This Method is used to check, if a sourcestring is 
        /// already registered in the Dictionary.
        /// </summary>
        /// <param name="SourceString"></param>
        /// <param name="SourceLanguage"></param>
        public bool EntityExists(string SourceString, string SourceLanguage)
        {
            // Unlike the three-argument overload, this checks only for exact source text, with no
            // trimming and no [VAR] patterns.
            for (int i = 0; i < Languages.Count; i++)
            {
                if (Languages[i] == SourceLanguage)
                {
                    //search through all entities for match of SourceString =  StringIn
                    for (int j = 0; j < Entities.Count; j++)
                    {
                        if (Entities[j].Localizations[GetLanguageIndex(SourceLanguage)].Value == SourceString)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Entities are removed when argEntities contains them under that type's equality, and the
        /// result is saved at once.
        /// </summary>
        public void RemoveEntities(IEnumerable<FX64Entity> argEntities)
        {
            if (Entities.Count == 0) return;
            Entities.RemoveAll(ent => argEntities.Contains(ent));
            Save();
        }
        public FX64Entity GetEntity(string SourceLanguageString)
        {
            // Compares exactly against the localization of the current source language; returns
            // null when no entity matches.
            return Entities.FirstOrDefault(ent => ent.Localizations[this.GetLanguageIndex(TORDARIX_Utility.SourceLanguage)].Value == SourceLanguageString);
        }

        /// <summary>
        /// Rules for importing rows onto an entity that already exists: NeverOverwrite leaves it
        /// unchanged, OverwriteEmpty fills only empty or placeholder slots, and OverwriteAll
        /// replaces every given slot.
        /// </summary>
        public enum OverwriteRulesEnum
        {
            NeverOverwrite = 0,
            OverwriteEmpty = 1,
            OverwriteAll = 2,
        }
    }
}
