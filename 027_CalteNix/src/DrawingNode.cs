/*
 * Collects the translatable texts of one Inventor drawing into per-category lists and presents
 * them as a tree node. The constructor runs one collector per category, each gated by a static
 * switch on TORDARIX_TMM_Inventor. A failing collector is logged, or shown for custom tables, and
 * the next category still runs. It then grabs a thumbnail and the property configuration, and
 * closes the drawing last when asked. Collectors share ApplyFilters to drop layer-ignored, numeric
 * and one-character texts, and NoteExists to avoid repeating a formatted string; the three note
 * collectors all append to one Notes list. GetTreeNode later reads the filled lists and adds one
 * child per non-empty category.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Inventor;
using Path = System.IO.Path;
using static iPropertySettings.iPropertySettings;

namespace CalteNix
{
    /// <summary>
    /// Filled once by the constructor; the public list properties then expose the results, and
    /// callers may replace any list through its setter.
    /// </summary>
    class DrawingNode
    {
        string _drawingFile = "";
        /// <summary>
        /// Holds general notes, leader notes and view names and labels together, so duplicates are
        /// found across all three sources.
        /// </summary>
        List<TORDARIX_Note> _notes = new List<TORDARIX_Note>();
        List<Classes.TORDARIX_PartsList> _partsLists = new List<Classes.TORDARIX_PartsList>();
        List<TORDARIX_Note> _titleBlocks = new List<TORDARIX_Note>();
        List<TORDARIX_Note> _sketchedSymbols = new List<TORDARIX_Note>();
        List<TORDARIX_Note> _surfaceTextureSymbols = new List<TORDARIX_Note>();
        /// <summary>
        /// Each inner list groups the language variants of one model iProperty definition row, one
        /// LanguageProperty per language and property name.
        /// </summary>
        List<List<LanguageProperty>> _modeliProperties = new List<List<LanguageProperty>>();
        List<Classes.TORDARIX_CustomTable> _customTables = new List<Classes.TORDARIX_CustomTable>();
        List<TORDARIX_Note> _drawingiProperties = new List<TORDARIX_Note>();
        List<TORDARIX_Note> _dimensionTexts = new List<TORDARIX_Note>();

        /// <summary>
        /// Column titles from every parts list, appended in order with repeats kept; the
        /// custom-table list below works the same way.
        /// </summary>
        List<string> _allPartsListsColumns = new List<string>();
        List<string> _allCustomColumns = new List<string>();
        public List<string> AllCustomColumns
        {
            get { return _allCustomColumns; }
            set { _allCustomColumns = value; }
        }
        /// <summary>
        /// Stays null when the drawing's thumbnail cannot be turned into an image.
        /// </summary>
        Image _thumbnail = null;
        /// <summary>
        /// Keeps the picture read from the drawing; its handle is what the metafile is built on.
        /// </summary>
        stdole.IPictureDisp oPD = null;
        PropertyConfig _inventorPropertySets = null;
        Trans TranslationObject = null;

        /// <summary>
        /// All collecting must finish before the optional close, because every collector and
        /// PropertyConfig read the open document. DefaultLanguage is not read here; RelColumns is
        /// passed on to each parts list and custom table.
        /// </summary>
        public DrawingNode(DrawingDocument CurrentDrawing, string DefaultLanguage, string[] RelColumns, bool bClose, Trans TranslationObject)
        {
           this.TranslationObject = TranslationObject;
           _drawingFile = CurrentDrawing.FullFileName;

            if (TORDARIX_TMM_Inventor.TranslateNotes)
            {
                try
                {
                    GetNotes(CurrentDrawing);
                }
                catch (Exception e)
                {
                    TORDARIX_Utility.Log("GetNotes: " + e.Message + Environment.NewLine + e.StackTrace);
                }
            }
            // Runs after GetNotes, so leader notes are compared with the general notes already in
            // Notes.
            if (TORDARIX_TMM_Inventor.TranslateLeaderNotes)
            {
                try
                {
                    GetLeaderNotes(CurrentDrawing);
                }
                catch (Exception e)
                {
                    TORDARIX_Utility.Log("TranslateLeaderNotes: " + e.Message + Environment.NewLine + e.StackTrace);
                }
            }

            // View names and labels go into the same Notes list as the notes above.
            if (TORDARIX_TMM_Inventor.TranslateViewIdentifiers)
            {
                try
                {
                    GetViewIdentifiers(CurrentDrawing);
                }
                catch (Exception e)
                {
                    TORDARIX_Utility.Log("TranslateViewIdentifiers: " + e.Message + Environment.NewLine + e.StackTrace);
                }
            }

            if (TORDARIX_TMM_Inventor.TranslatePartsLists)
            {
                try
                {
                    GetPartsLists(CurrentDrawing, RelColumns);
                }
                catch (Exception e)
                {
                    TORDARIX_Utility.Log("GetPartsLists: " + e.Message);
                }
            }

            // Unlike the other categories, a failure here is shown in a message box instead of
            // being logged.
            if (TORDARIX_TMM_Inventor.TranslateCustomTables)
            {
                try
                {
                    GetCustomTables(CurrentDrawing, RelColumns);
                }
                catch (Exception e)
                {
                    System.Windows.Forms.MessageBox.Show(e.Message, "GetCustomLists");
                }
            }

            if (TORDARIX_TMM_Inventor.TranslateTitleBlocks)
            {
                try
                {
                    GetTitleBlocks(CurrentDrawing);
                }
                catch (Exception e)
                {
                    TORDARIX_Utility.Log("GetTitleBlocks: " + e.Message);
                }
            }

            if (TORDARIX_TMM_Inventor.TranslateSketchedSymbols)
            {
                try
                {
                    GetSketchedSymbols(CurrentDrawing);
                }
                catch (Exception e)
                {
                    TORDARIX_Utility.Log("GetSketchedSymbols: " + e.Message);
                }
            }

            if (TORDARIX_TMM_Inventor.TranslateModeliProperties)
            {
                try
                {
                    GetModeliProperties(CurrentDrawing);
                }
                catch (Exception e)
                {
                    TORDARIX_Utility.Log("GetModeliProperties: " + e.ToString());
                }
            }

            if (TORDARIX_TMM_Inventor.TranslateSurfaceTextures)
            {
                try
                {
                    GetSurfaceTextureSymbol(CurrentDrawing);
                }
                catch (Exception e)
                {
                    TORDARIX_Utility.Log("GetSurfaceTextureSymbol: " + e.ToString());
                }
            }
            


            // Runs after title blocks; with this switch on, GetTitleBlocks has already skipped
            // text boxes that reference drawing properties, so those values are collected only
            // here.
            if (TORDARIX_TMM_Inventor.TranslateDrawingIProperties)
            {
                try
                {
                    GetDrawingiProperties(CurrentDrawing);
                }
                catch (Exception e)
                {
                    TORDARIX_Utility.Log("GetDrawingiProperties: " + e.ToString());
                }
            }

            if (TORDARIX_TMM_Inventor.TranslateDimensionTexts)
            {
                try
                {
                    GetDimensionTexts(CurrentDrawing);
                }
                catch (Exception e)
                {
                    TORDARIX_Utility.Log("GetDimensionTexts: " + e.Message);
                }
            }

            try
            {
                // The picture handle is read as a metafile handle, then scaled to a 180 by 142
                // pixel image.
                oPD = CurrentDrawing.Thumbnail;
                Metafile mf = new Metafile(new IntPtr(oPD.Handle), new WmfPlaceableFileHeader());
                Image.GetThumbnailImageAbort myCallback = new Image.GetThumbnailImageAbort(ThumbnailCallback);
                _thumbnail = mf.GetThumbnailImage(180, 142, myCallback, IntPtr.Zero);
            }
            catch (Exception e)
            {
                // Without a thumbnail (none in the drawing, or no metafile thumbnails on this
                // platform) the texts are still listed.
                TORDARIX_Utility.Log("Thumbnail: " + e.Message);
            }

            // Built while the drawing is still open, before the optional close below.
            _inventorPropertySets = new PropertyConfig(CurrentDrawing);

            // Closing comes last; nothing after this point reads CurrentDrawing.
            if (bClose)
                CurrentDrawing.Close(true);

        }

        public List<string> AllPartsListsColumns
        {
            get { return _allPartsListsColumns; }
            set { _allPartsListsColumns = value; }
        }
        public PropertyConfig InventorPropertySets
        {
            get { return _inventorPropertySets; }
            set { _inventorPropertySets = value; }
        }

        public List<TORDARIX_Note> Notes

        {
            get { return _notes; }
            set { _notes = value; }
        }
        public List<Classes.TORDARIX_PartsList> PartsLists

        {
            get { return _partsLists; }
            set { _partsLists = value; }
        }
        public List<TORDARIX_Note> TitleBlocks

        {
            get { return _titleBlocks; }
            set { _titleBlocks = value; }
        }
        public List<TORDARIX_Note> SketchedSymbols

        {
            get { return _sketchedSymbols; }
            set { _sketchedSymbols = value; }
        }
        public List<TORDARIX_Note> SurfaceTextureSymbols
        {
            get { return _surfaceTextureSymbols; }
            set { _surfaceTextureSymbols = value; }
        }

        public List<TORDARIX_Note> DrawingiProperties
        {
            get { return _drawingiProperties; }
            set { _drawingiProperties = value; }
        }
        public List<TORDARIX_Note> DimensionTexts
        {
            get { return _dimensionTexts; }
            set { _dimensionTexts = value; }
        }

        public List<List<LanguageProperty>> ModeliProperties
        {
            get { return _modeliProperties; }
            set { _modeliProperties = value; }
        }
        public List<Classes.TORDARIX_CustomTable> CustomTables

        {
            get { return _customTables; }
            set { _customTables = value; }
        }

        public string DrawingFile
        {
            get
            {
                return _drawingFile;
            }
            set
            {
                _drawingFile = value;
            }
        }

        public Image Thumbnail
        {
            get
            {
                return _thumbnail;
            }
            set
            {
                _thumbnail = value;
            }

        }


        public void RefreshNode()
        {
        }

        /// <summary>
        /// Adds each general note whose text passes ApplyFilters and whose formatted text holds
        /// none of the &lt;Derived, &lt;Physical or &lt;Prompt tags. The duplicate test compares
        /// the raw formatted text with the FormattedString of entries already in Notes, so a text
        /// equal to an earlier entry is not added twice.
        /// </summary>
        void GetNotes(DrawingDocument CurrentDrawing)
        {
            // Every collector sets this shared static first, before any TORDARIX_Note is built.
            TORDARIX_TMM_Inventor.CurrentDrawing = CurrentDrawing;
            foreach (Sheet sheet in CurrentDrawing.Sheets)
            {
                foreach (DrawingNote note in sheet.DrawingNotes.GeneralNotes)
                {
                    if (ApplyFilters(note.Text, note.Layer.Name))
                        continue; 
                    if (note.FormattedText.Contains("<Derived"))//Derived properties are very new and must not be translated, translate orig. prop.
                        continue;
                    if (note.FormattedText.Contains("<Physical"))//Derived properties are very new and must not be translated, translate orig. prop.
                        continue;
                    if (note.FormattedText.Contains("<Prompt"))
                        continue;//Prompted Text are sketched notes

                    // The type test runs after the duplicate test; a note of any other object type
                    // is passed over.
                    if (!NoteExists(Notes, note.FormattedText))
                        if (note.Type == Inventor.ObjectTypeEnum.kGeneralNoteObject)
                            Notes.Add(new TORDARIX_Note(note, TranslationObject));

                }
            }


        }


        /// <summary>
        /// Leader notes get the same filter and tag checks as general notes. The note object is
        /// built before the duplicate test, which compares its GetText with GetText of every
        /// existing entry, including entries that hold no parts.
        /// </summary>
        void GetLeaderNotes(DrawingDocument CurrentDrawing)
        {

            TORDARIX_TMM_Inventor.CurrentDrawing = CurrentDrawing;
            foreach (Sheet sheet in CurrentDrawing.Sheets)
            {
                foreach (LeaderNote note in sheet.DrawingNotes.LeaderNotes)
                {
                    if (ApplyFilters(note.Text, note.Layer.Name))
                        continue; 
                    if (note.FormattedText.Contains("<Derived"))//Derived properties are very new and must not be translated, translate orig. prop.
                        continue;
                    if (note.FormattedText.Contains("<Physical"))//Derived properties are very new and must not be translated, translate orig. prop.
                        continue;
                    if (note.FormattedText.Contains("<Prompt"))
                        continue;//Prompted Text are sketched notes


                    //Leader Notes contain an Anchor-Mark, therefore, we have to find the correct text first
                    TORDARIX_Note fx64note = new TORDARIX_Note(note, TranslationObject);
                    string sText = fx64note.GetText();

                    if (Notes.Any(n => n.GetText() == sText)==false)
                        Notes.Add(fx64note);
                }

            }
        }
        /// <summary>
        /// For each view whose label is shown, adds the view name and then the label's formatted
        /// text as two separate notes. The name is added before the tag checks, so a label holding
        /// &lt;Derived, &lt;Physical or &lt;Prompt still contributes its view name.
        /// </summary>
        void GetViewIdentifiers(DrawingDocument CurrentDrawing)
        {
            TORDARIX_TMM_Inventor.CurrentDrawing = CurrentDrawing;
            foreach (Sheet sheet in CurrentDrawing.Sheets)
            {
                foreach (DrawingView view in sheet.DrawingViews)
                {

                        // A hidden label skips both the name and the label.
                        if (view.ShowLabel == false)
                            continue;

                        // The filter sees the label's plain text and layer, and also gates the
                        // view name.
                        if (ApplyFilters(view.Label.Text, view.Label.Layer.Name))
                            continue;
                        if (!NoteExists(Notes, view.Name))
                            Notes.Add(new TORDARIX_Note(view, TORDARIX_Note.DrawingViewEnum.DrawingViewName, TranslationObject));

                        if (view.Label.FormattedText.Contains("<Derived"))//Derived properties are very new and must not be translated, translate orig. prop.
                            continue;
                        if (view.Label.FormattedText.Contains("<Physical"))//Derived properties are very new and must not be translated, translate orig. prop.
                            continue;
                        if (view.Label.FormattedText.Contains("<Prompt"))
                            continue;//Prompted Text are sketched notes
                        if (!NoteExists(Notes, view.Label.FormattedText))
                            Notes.Add(new TORDARIX_Note(view, TORDARIX_Note.DrawingViewEnum.DrawingViewLabel, TranslationObject));

                }

            }

        }

        /// <summary>
        /// Layer filtering passes empty text, so only the layer rule applies; column filtering
        /// passes an empty layer, so only the number and single-character rules apply. A filtered
        /// column is left out of AllPartsListsColumns only, and the whole parts list is still
        /// handed to TORDARIX_PartsList with RelColumns.
        /// </summary>
        void GetPartsLists(DrawingDocument CurrentDrawing, string[] RelColumns)
        {
            TORDARIX_TMM_Inventor.CurrentDrawing = CurrentDrawing;
            foreach (Sheet sheet in CurrentDrawing.Sheets)
            {
                foreach (PartsList parts_li in sheet.PartsLists)
                {
                    if (ApplyFilters("", parts_li.Layer.Name))
                        continue; 

                    foreach (PartsListColumn p in parts_li.PartsListColumns)
                    {
                        if (ApplyFilters(p.Title, ""))
                            continue; 

                        // Titles repeat when lists share a column; two lists that both have ITEM
                        // add ITEM twice.
                        AllPartsListsColumns.Add(p.Title);
                    }
                    PartsLists.Add(new Classes.TORDARIX_PartsList(parts_li, RelColumns));
                }

            }
        }

        /// <summary>
        /// Same pattern as GetPartsLists, filling AllCustomColumns and CustomTables.
        /// </summary>
        void GetCustomTables(DrawingDocument CurrentDrawing, string[] RelColumns)
        {
            TORDARIX_TMM_Inventor.CurrentDrawing = CurrentDrawing;
            foreach (Sheet sheet in CurrentDrawing.Sheets)
            {
                foreach (CustomTable cTable in sheet.CustomTables)
                {
                    if (ApplyFilters("", cTable.Layer.Name))
                        continue;

                    foreach (Column column in cTable.Columns)
                    {
                        if (ApplyFilters(column.Title, ""))
                            continue; 

                        AllCustomColumns.Add(column.Title);
                    }

                    CustomTables.Add(new Classes.TORDARIX_CustomTable(cTable, RelColumns));
                }

            }
        }

        /// <summary>
        /// Reads only the title block of the active sheet, so title blocks on other sheets are not
        /// visited. Any failure while reaching the definition sketch is treated as having no title
        /// block, and the method returns with nothing added.
        /// </summary>
        void GetTitleBlocks(DrawingDocument CurrentDrawing)
        {
            TORDARIX_TMM_Inventor.CurrentDrawing = CurrentDrawing;

            TORDARIX_Note currentNote = null;
            DrawingSketch sketch = null;

            try
            {
                if (CurrentDrawing.ActiveSheet.TitleBlock != null)
                {
                    sketch = CurrentDrawing.ActiveSheet.TitleBlock.Definition.Sketch;
                }
                
            }
            catch
            {
                sketch = null; 
            }

            if (sketch == null)
                return; 

            foreach (Inventor.TextBox note in sketch.TextBoxes)
            {
                if (ApplyFilters(note.Text, note.Layer.Name))
                    continue; 
                if (note.FormattedText.Contains("<Derived"))//Derived properties are very new and must not be translated, translate orig. prop.
                    continue;
                if (note.FormattedText.Contains("<Physical"))//Derived properties are very new and must not be translated, translate orig. prop.
                    continue;
                if (note.FormattedText.Contains("<Prompt"))
                    continue;//Prompted Text are sketched notes
                if (note.FormattedText.Contains("<Sheet"))
                    continue;
                // With drawing iProperty translation on, text boxes tied to drawing properties are
                // left to GetDrawingiProperties.
                if (TORDARIX_TMM_Inventor.TranslateDrawingIProperties && note.FormattedText.Contains("<Property Document='drawing'"))
                    continue ;
                if (note.FormattedText != "")
                {
                    if (note.FormattedText == null)
                        continue;
                    if (note.FormattedText == "")
                        continue;

                    //Check if formatted Text includes Drawing Property
                    if (TORDARIX_TMM_Inventor.TranslateDrawingIProperties)
                    {
                        // A text box that forms exactly one part backed by a property definition
                        // is decided by RelevantProperties. It is kept as a copy if its property
                        // is listed and skipped if not. Any other shape, or a null list, falls
                        // through to the plain add below.
                        currentNote = new TORDARIX_Note(note, TranslationObject);
                        if (currentNote.Count == 1)
                        {
                            if (currentNote[0].PropertyDefinition != null)
                            {
                                if (TORDARIX_TMM_Inventor.RelevantProperties != null)
                                {
                                    if (TORDARIX_TMM_Inventor.RelevantProperties.Contains(currentNote[0].PropertyDefinition._property))
                                    {
                                        // This path judges duplicates by the note's
                                        // FormattedString.
                                        if (!NoteExists(TitleBlocks, currentNote.FormattedString))
                                            TitleBlocks.Add(new TORDARIX_Note(currentNote, TranslationObject));
                                        continue;
                                    }
                                    else
                                    {
                                        continue;
                                    }
                                }
                            }
                        }
                    }

                    // A text box added above does not reach this check, which compares against the
                    // plain text rather than the formatted string.
                    if (!NoteExists(TitleBlocks, note.Text))
                        TitleBlocks.Add(new TORDARIX_Note(note, TranslationObject));

                }
            }
        }

        /// <summary>
        /// Walks every sketched symbol on every sheet and reads the text boxes of its definition.
        /// Symbols sharing a definition revisit the same boxes, and NoteExists keeps one copy.
        /// Plain boxes are stored as note objects. Prompted boxes instead store the instance's
        /// result text, which can differ from one symbol to the next.
        /// </summary>
        void GetSketchedSymbols(DrawingDocument CurrentDrawing)
        {
            TORDARIX_TMM_Inventor.CurrentDrawing = CurrentDrawing;
            foreach (SketchedSymbol s in CurrentDrawing.Sheets.OfType<Sheet>().SelectMany(sh => sh.SketchedSymbols.OfType<SketchedSymbol>()).Distinct())
            {
                foreach (Inventor.TextBox note in s.Definition.Sketch.TextBoxes)
                {
                    if (ApplyFilters(note.Text, note.Layer.Name))
                        continue; 
                    // From the definition, only non-empty text free of all four tags is stored.
                    if ((note.FormattedText != null) && (!(note.FormattedText == "")) && (!note.FormattedText.Contains("<Derived")) && (!note.FormattedText.Contains("<Physical")) && (!note.FormattedText.Contains("<Prompt")) && (!note.FormattedText.Contains("<Sheet")))
                    {
                        {
                            Debug.Print(note.FormattedText);
                            if (!NoteExists(SketchedSymbols, note.FormattedText))
                                SketchedSymbols.Add(new TORDARIX_Note(note, TranslationObject));
                        }
                    }
                    // The prompt is resolved through the symbol instance, and the result is stored
                    // as a plain string note.
                    if (note.FormattedText.Contains("<Prompt"))
                    {
                        String sText = s.GetResultText(note);
                        if (!NoteExists(SketchedSymbols, sText))
                            SketchedSymbols.Add(new TORDARIX_Note(sText, TranslationObject));
                    }
                }
            }
        }
		
		/// <summary>
		/// Collects general dimensions across all sheets. The filter sees the plain dimension text,
		/// so a purely numeric value such as 25 is dropped when isolated numbers are filtered,
		/// while 25 TYP passes. The formatted text is stored as a string note rather than as the
		/// dimension object.
		/// </summary>
		void GetDimensionTexts(DrawingDocument CurrentDrawing)
        {
			TORDARIX_TMM_Inventor.CurrentDrawing = CurrentDrawing;
            foreach (GeneralDimension dim in CurrentDrawing.Sheets.OfType<Sheet>().SelectMany(sh => sh.DrawingDimensions.OfType<GeneralDimension>()).Distinct())
            {
                if (ApplyFilters(dim.Text.Text, dim.Layer.Name))
                    continue; 
                if (dim.Text.FormattedText.Contains("<Derived"))//Derived properties are very new and must not be translated, translate orig. prop. 
                    continue;
                if (dim.Text.FormattedText.Contains("<Physical"))//Derived properties are very new and must not be translated, translate orig. prop.
                    continue;
                if (dim.Text.FormattedText.Contains("<Prompt"))
                    continue;//Prompted Text are sketched notes

                if (!NoteExists(DimensionTexts, dim.Text.FormattedText))
                    DimensionTexts.Add(new TORDARIX_Note(dim.Text.FormattedText, TranslationObject));
            }
        }

        /// <summary>
        /// Each symbol not on an ignored layer contributes up to nine separate strings, one for
        /// each non-empty field that passes the text filters. For example, a maximum roughness of
        /// 3.2 is dropped when isolated numbers are filtered, while a production method text is
        /// kept. Each surviving string becomes its own note, shared across symbols through
        /// NoteExists.
        /// </summary>
        void GetSurfaceTextureSymbol(DrawingDocument CurrentDrawing)
        {
            TORDARIX_TMM_Inventor.CurrentDrawing = CurrentDrawing;
            foreach (SurfaceTextureSymbol note in CurrentDrawing.Sheets.OfType<Sheet>().SelectMany(sh => sh.SurfaceTextureSymbols.OfType<SurfaceTextureSymbol>()).Distinct())
            {
                if (ApplyFilters("", note.Layer.Name))
                    continue; 


                List<string> surfaceTextures = new List<string>(); ;

                if (note.AdditionalProductionMethod != "")
                    if (!ApplyFilters(note.AdditionalProductionMethod, ""))
                        surfaceTextures.Add(note.AdditionalProductionMethod);
                if (note.AdditionalRoughness != "")
                    if (!ApplyFilters(note.AdditionalRoughness, ""))
                        surfaceTextures.Add(note.AdditionalRoughness);
                if (note.AdditionalSamplingLength != "")
                    if (!ApplyFilters(note.AdditionalSamplingLength, ""))
                        surfaceTextures.Add(note.AdditionalSamplingLength);
                if (note.MachiningAllowance != "")
                    if (!ApplyFilters(note.MachiningAllowance, ""))
                        surfaceTextures.Add(note.MachiningAllowance);
                if (note.MaximumRoughness != "")
                    if (!ApplyFilters(note.MaximumRoughness, ""))
                        surfaceTextures.Add(note.MaximumRoughness);
                if (note.MinimumRoughness != "")
                    if (!ApplyFilters(note.MinimumRoughness, ""))
                        surfaceTextures.Add(note.MinimumRoughness);
                if (note.ProductionMethod != "")
                    if (!ApplyFilters(note.ProductionMethod, ""))
                        surfaceTextures.Add(note.ProductionMethod);
                if (note.SamplingLength != "")
                    if (!ApplyFilters(note.SamplingLength, ""))
                        surfaceTextures.Add(note.SamplingLength);
                if (note.SurfaceWaviness != "")
                    if (!ApplyFilters(note.SurfaceWaviness, ""))
                        surfaceTextures.Add(note.SurfaceWaviness);

                foreach (string s in surfaceTextures)
                {
                    // Only add, if string is not contained in surface textures
                    if (!NoteExists(SurfaceTextureSymbols, s))
                        SurfaceTextureSymbols.Add(new TORDARIX_Note(s, TranslationObject));
                }
            }
        }

        /// <summary>
        /// Looks up each name in RelevantProperties with GetPropertyValue and stores the value as a
        /// string note. Missing properties and whitespace-only values are skipped, and two
        /// properties with the same value give one note. Exceptions reach the constructor's catch.
        /// </summary>
        void GetDrawingiProperties(DrawingDocument CurrentDrawing)
        {
            TORDARIX_TMM_Inventor.CurrentDrawing = CurrentDrawing;
            String value = "";
            foreach (String propertyName in TORDARIX_TMM_Inventor.RelevantProperties)
            {
                value = GetPropertyValue(CurrentDrawing, propertyName);
                if (value.Trim() != "")
                {
                    //only add if note is not contained in DrawingiProperties
                    if (!NoteExists(DrawingiProperties, value))
                        DrawingiProperties.Add(new TORDARIX_Note(value, TranslationObject));

                }
            }
        }

        /// <summary>
        /// Runs only when the model iProperty definition covers both the source and the target
        /// language; otherwise it informs the user and stores nothing. For every referenced model
        /// and every definition row, it finds or starts a group, then copies value and expression
        /// of each property the model has into the entry with the same language and name. Because
        /// groups are shared, a later model overwrites values found in an earlier one.
        /// </summary>
        void GetModeliProperties(DrawingDocument CurrentDrawing)
        {
            TORDARIX_TMM_Inventor.CurrentDrawing = CurrentDrawing;
            if (TORDARIX_TMM_Inventor.ModeliPropertyDefinition.ContainedLanguages.Contains(TORDARIX_Utility.SourceLanguage) && TORDARIX_TMM_Inventor.ModeliPropertyDefinition.ContainedLanguages.Contains(TORDARIX_Utility.TargetLanguage))
            {
                List<Document> modelReferences = new List<Document> { };
                TORDARIX_TMM_Inventor.GetAllReferencedModels(CurrentDrawing as Document, ref modelReferences);//References of drawings

                Property p;
                List<LanguageProperty> langProps;
                foreach (Document document in modelReferences)
                {
                    foreach (List<LanguageProperty> propertyDefinition in TORDARIX_TMM_Inventor.ModeliPropertyDefinition.PropertyTable)
                    {
                        // Reuses a group whose entries all match this row, so one row maps to one
                        // group across all referenced models.
                        GetItemWithMatchingSignature(ModeliProperties, propertyDefinition, out langProps);
                        if (langProps == null)
                        {
                            langProps = new List<LanguageProperty> { };

                        }

                        foreach (LanguageProperty langProp in propertyDefinition)
                        {
                            p = GetPropertyByName(document, langProp.PropertyName);
                            if (p != null && p.Value != null)
                            {
                                LanguageProperty foundProp = langProps.FirstOrDefault(item => item.Language == langProp.Language && item.PropertyName == langProp.PropertyName);
                                if (foundProp == null)
                                {
                                    foundProp = new LanguageProperty(langProp.Language, langProp.PropertyName, "", "");
                                    langProps.Add(foundProp);
                                }

                                foundProp.PropertyValue = p.Value.ToString().ToString();
                                foundProp.PropertyExpression = p.Expression;
                            }
                            else
                            {
                                // A missing target-language property still gets an empty entry,
                                // added anew for each model that lacks it, so a group can hold a
                                // target entry even when no model has that property.
                                if (langProp.Language == TORDARIX_Utility.TargetLanguage)
                                {
                                    LanguageProperty foundProp = new LanguageProperty(langProp.Language, langProp.PropertyName, "", "");
                                    langProps.Add(foundProp);

                                    foundProp.PropertyValue = "";
                                    foundProp.PropertyExpression = "";
                                }
                            }
                        }

                        // Contains compares list references, so a reused group is not added a
                        // second time.
                        if (langProps.Count > 0 && !ModeliProperties.Contains(langProps))
                        {
                            ModeliProperties.Add(langProps);
                        }
                    }
                }
            }

            else
            {
                System.Windows.Forms.MessageBox.Show("Model iProperty definition doesn't contain settings for both source- and target language! Property Names for both languages must be specified. Property Translation skipped. ", "TORDARIX TMM Property Translation", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }



        }

        /// <summary>
        /// Returns through the out parameter the first group whose every entry has the same
        /// Language and PropertyName as some entry of propertyDefinition, or null when none does.
        /// The check runs one way only: the row may hold entries the group lacks. For example, row
        /// (en, Title),(de, Titel) matches group (en, Title) but not (en, Title),(fr, Titre), which
        /// fails at fr. An empty group, or an empty row, matches.
        /// </summary>
        void GetItemWithMatchingSignature(List<List<LanguageProperty>> ModeliProperties, List<LanguageProperty> propertyDefinition, out List<LanguageProperty> PropertyTranslations)
        {
            PropertyTranslations = null;

            bool bFound = true;
            foreach (List<LanguageProperty> PropertyTranslation in ModeliProperties)
            {
                //Check if new PropertySet is contained in existing set 
                bFound = true;
                foreach (LanguageProperty existingProp in PropertyTranslation)
                {
                    foreach (LanguageProperty definedProp in propertyDefinition)
                    {
                        bFound = false;
                        if (definedProp.Language == existingProp.Language && definedProp.PropertyName == existingProp.PropertyName)
                        {
                            bFound = true;
                            break;
                        }
                        if (bFound == false)
                        {
                            continue;
                        }

                    }
                    // One entry without a counterpart rules out this group.
                    if (bFound == false)
                    {
                        break;
                    }
                }

                if (bFound)
                {
                    PropertyTranslations = PropertyTranslation;
                    return;
                }
            }
            return;
        }


        /// <summary>
        /// Returns true when the text or layer should be skipped. The layer rule applies only to a
        /// non-empty name while layer filtering is on. The text rules use the trimmed text: numeric
        /// text is dropped when isolated numbers are filtered, and one-character text when single
        /// characters are filtered. Example: " 7 " trims to 7 and is dropped by either rule that is
        /// on. Empty text with an empty layer always passes.
        /// </summary>
        internal static bool ApplyFilters(string text = "", string layername = "")
        {
			if (layername != "" && TORDARIX_TMM_Inventor.FilterLayers)
			if(TORDARIX_TMM_Inventor.IgnoreLayers.Contains(layername))
                return true;
		
		if (text.Trim() != "" && TORDARIX_TMM_Inventor.FilterIsolatedNumbers)
		{
            if (TORDARIX_Utility.IsNumeric(text.Trim()))
            {
                return true;
            }
		}

        if (text.Trim() != "" && TORDARIX_TMM_Inventor.FilterSingleCharacters)
        {
            if (text.Trim().Length == 1)
            {
                return true;
            }
        }




        return false;
        }
        


        /// <summary>
        /// Builds the top-level tree entry for the drawing. The image index comes from the file
        /// extension, 1 for idw and 7 for dwg, and a child keyed by its category label is added for
        /// each non-empty list; both iProperty categories use image 10. Tag holds this DrawingNode,
        /// and the tooltip holds the full path.
        /// </summary>
        public TreeNode GetTreeNode()
        {
            TreeNode TN = null;

            if (Path.GetFileName(_drawingFile).ToLower().EndsWith("idw"))
            {
                TN = new TreeNode(Path.GetFileName(_drawingFile), 1, 1);
            }
            if (Path.GetFileName(_drawingFile).ToLower().EndsWith("dwg"))
            {
                TN = new TreeNode(Path.GetFileName(_drawingFile), 7, 7);
            }

            if (_notes.Count > 0)
                TN.Nodes.Add("Notes", "Notes", 2, 2);
            if (_sketchedSymbols.Count > 0)
                TN.Nodes.Add("Sketched Symbols", "Sketched Symbols", 3, 3);
            if (_surfaceTextureSymbols.Count > 0)
                TN.Nodes.Add("Surface Texture Symbols", "Surface Texture Symbols", 11, 11);
            if (_modeliProperties.Count > 0)
                TN.Nodes.Add("Model iProperties", "Model iProperties", 10, 10);
            if (_partsLists.Count > 0)
                TN.Nodes.Add("Parts Lists", "Parts Lists", 4, 4);
            if (_titleBlocks.Count > 0)
                TN.Nodes.Add("Title Blocks", "Title Blocks", 5, 5);
            if (_customTables.Count > 0)
                TN.Nodes.Add("Custom Tables", "Custom Tables", 8, 8);
            if (_drawingiProperties.Count > 0)
                TN.Nodes.Add("Drawing iProperties", "Drawing iProperties", 10, 10);
            if (_dimensionTexts.Count > 0)
                TN.Nodes.Add("Dimension Texts", "Dimension Texts", 12, 12);

            TN.Tag = this;
            TN.ToolTipText = _drawingFile;

            return TN;
        }
        /// <summary>
        /// Membership test that ignores case; an empty property name never matches.
        /// </summary>
        private bool IsRelevantProperty(String[] RelevantProperties, String CurrentProperty)
        {
            if (CurrentProperty == "")
                return false;

            foreach (String prop in RelevantProperties)
            {
                if (prop.ToLower() == CurrentProperty.ToLower())
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Searches every property set in order and returns the value text of the first property
        /// whose name matches exactly, case included. Returns "" when no property matches, which
        /// GetDrawingiProperties skips like an empty value.
        /// </summary>
        internal static string GetPropertyValue(DrawingDocument CurrentDrawing, String PropertyName)
        {
            foreach (PropertySet set in CurrentDrawing.PropertySets)
            {
                foreach (Property prop in set)
                {
                    if (prop.Name == PropertyName)
                    {
                        return prop.Value.ToString();
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Collects each run from a '&lt;' through the next '&gt;'. The run already holds both
        /// brackets, so for "a&lt;b&gt;c" passing false gives &lt;b&gt; and passing true gives
        /// &lt;&lt;b&gt;&gt;. A '&lt;' with no later '&gt;' adds nothing, and text without '&lt;'
        /// returns an empty array.
        /// </summary>
        string[] GetSeparators(String sText, bool bBracketsIncluded)
        {

            if (!sText.Contains("<"))
                return new string[] { };
            String CurrentText = "";
            List<String> sReturn = new List<string>();
            for (int i = 0; i < sText.Length; i++)
            {
                if (sText[i] == '<')
                {
                    CurrentText = "";
                    for (int j = i; j < sText.Length; j++)
                    {
                        CurrentText += sText[j];
                        if (sText[j] == '>')
                        {
                            if (bBracketsIncluded)
                                sReturn.Add("<" + CurrentText + ">");
                            else
                                sReturn.Add(CurrentText);

                            // Scanning resumes after the closing bracket, so a '<' inside a
                            // collected run does not start a new one.
                            i = j;
                            break;
                        }
                    }

                }

            }
            return sReturn.ToArray();

        }

        /// <summary>
        /// Compares searchNote with the FormattedString of entries that hold at least one part. An
        /// entry with a Count of zero never matches, so its text can be added more than once.
        /// </summary>
        bool NoteExists(List<TORDARIX_Note> argNotes, string searchNote)
        {
            foreach (TORDARIX_Note note in argNotes)
            {
                if (note.Count > 0)
                {
                    if (note.FormattedString == searchNote)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Abort callback for GetThumbnailImage; returning false never asks it to stop.
        /// </summary>
        public bool ThumbnailCallback()
        {
            return false;
        }
    }
}
