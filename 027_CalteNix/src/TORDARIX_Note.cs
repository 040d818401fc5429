/*
 * Represents one piece of drawing text as a list of parsed text parts. The source can be an
 * Inventor drawing note, a text box, a drawing view name or label, or a plain string. Assigning
 * FormattedString clears the list and splits the markup into parts, and each part resolves its own
 * property tags. The leader-note document index is computed first, so parts resolve model
 * properties against the right referenced document. GetTranslatedFormattedString looks up each
 * visible part through the translation object and rebuilds the surrounding markup.
 * SetInventorObjectText parses new text and writes the result back to the wrapped object.
 */
namespace CalteNix
{
    using TalvaVio;
    using Inventor;
    using System.Collections.Generic;
    using System.Linq;
    using CalteNix.Classes;

    /// <summary>
    /// The note is itself the list of parts, so Clear and Add in the FormattedString setter replace
    /// its contents directly.
    /// </summary>
    public class TORDARIX_Note : List<TORDARIX_TextPart>
    {
        private string _formattedString = "";
        private Inventor.DrawingNote _inventorNote = null;
        private TextBox _inventorTextBox = null;
        private DrawingView _inventorDrawingView = null;
        private DrawingViewLabel _inventorDrawingViewLabel = null;
        private string _plainText = null;

        /// <summary>
        /// Used only by GetTranslatedFormattedString, for parts that reach the lookup step.
        /// </summary>
        private Trans TranslationObject = null;

        /// <summary>
        /// 1-based index into the drawing's AllReferencedDocuments, handed to every part when it is
        /// created. It stays 1 unless a leader note's leader points into a model.
        /// </summary>
        private int _leaderNoteTargetIndex = 1;

        public TORDARIX_Note(Trans TranslationObject)
        {
            this.TranslationObject = TranslationObject;
        }

        /// <summary>
        /// The object is tried against each supported type. Each match re-parses FormattedString,
        /// which clears the list first, so the last matching assignment wins.
        /// </summary>
        public TORDARIX_Note(object argInventorNote, Trans TranslationObject)
        {
            this.TranslationObject = TranslationObject;
            this._inventorNote = argInventorNote as Inventor.DrawingNote;
            // This must run before any FormattedString assignment, because parts copy the index
            // when they are created. It also reads _inventorNote, which is set just above.
            GetLeaderNoteTargetIndex(argInventorNote, ref this._leaderNoteTargetIndex);
            this._inventorTextBox = argInventorNote as TextBox;
            this._inventorDrawingView = argInventorNote as DrawingView;
            if (this._inventorNote != null) this.FormattedString = this._inventorNote.FormattedText;
            if (this._inventorTextBox != null) this.FormattedString = this._inventorTextBox.FormattedText;
            if (this._inventorDrawingView != null)
            {
                // A drawing view passed here contributes its name, not its label; the
                // three-argument constructor can choose the label instead.
                this.FormattedString = this._inventorDrawingView.Name;
            }
            this._inventorDrawingViewLabel = argInventorNote as DrawingViewLabel;
            if (this._inventorDrawingViewLabel != null)
            {
                this.FormattedString = this._inventorDrawingViewLabel.FormattedText;
            }
            this._plainText = argInventorNote as string;
            if (this._plainText != null)
            {
                this.FormattedString = this._plainText;
            }
        }

        /// <summary>
        /// Only a drawing view is parsed here, using its name or its label depending on
        /// drawingViewNoteType. The leader index is not computed, so every part uses 1.
        /// </summary>
        public TORDARIX_Note(object argInventorNote, DrawingViewEnum drawingViewNoteType, Trans TranslationObject)
        {
            this.TranslationObject = TranslationObject;
            this._inventorNote = argInventorNote as Inventor.DrawingNote;
            this._inventorDrawingView = argInventorNote as DrawingView;
            if (this._inventorDrawingView != null)
            {
                switch (drawingViewNoteType)
                {
                    case DrawingViewEnum.DrawingViewName:
                        this.FormattedString = this._inventorDrawingView.Name;
                        break;

                    case DrawingViewEnum.DrawingViewLabel:
                        // Storing the label makes SetInventorObjectText write to the label,
                        // because it checks the label before the view.
                        this._inventorDrawingViewLabel = this._inventorDrawingView.Label;
                        this.FormattedString = this._inventorDrawingViewLabel.FormattedText;
                        break;
                }
            }
        }

        public TORDARIX_Note(string sPlainText, Trans TranslationObject)
        {
            this.TranslationObject = TranslationObject;
            this.FormattedString = sPlainText;
        }

        /// <summary>
        /// Follows the first leaf of the leader to its attached geometry, then through the curve's
        /// face, edge or vertex proxy to its body, component definition and document. It stores
        /// that document's position among the drawing's referenced documents, plus one. A broken
        /// link sets 1, except a non-GeometryIntent attachment, which returns with the value
        /// unchanged. An exception also leaves it unchanged, and a document missing from the list
        /// gives -1 + 1 = 0.
        /// </summary>
        private void GetLeaderNoteTargetIndex(object argInventorNote, ref int leaderNoteTargetIndex)
        {
            try
            {
                if (argInventorNote is LeaderNote)
                {
                    // AllLeafNodes is 1-based, so [1] is the first leaf.
                    object _attachedEntity = (argInventorNote as LeaderNote).Leader.AllLeafNodes[1].AttachedEntity;
                    if (_attachedEntity != null)
                    {
                        GeometryIntent _geometryIntent = _attachedEntity as GeometryIntent;
                        if (_geometryIntent == null) return;
                        DrawingCurve _drawingCurve = _geometryIntent.Geometry as DrawingCurve;
                        if (_drawingCurve != null)
                        {
                            SurfaceBody _surfaceBody = null;
                            if (_drawingCurve.ModelGeometry is FaceProxy)
                            {
                                _surfaceBody = (_drawingCurve.ModelGeometry as FaceProxy).NativeObject.Parent;
                            }
                            else if (_drawingCurve.ModelGeometry is EdgeProxy)
                            {
                                _surfaceBody = (_drawingCurve.ModelGeometry as EdgeProxy).NativeObject.Parent;
                            }
                            else if (_drawingCurve.ModelGeometry is VertexProxy)
                            {
                                _surfaceBody = (_drawingCurve.ModelGeometry as VertexProxy).NativeObject.Parent;
                            }
                            if (_surfaceBody != null)
                            {
                                ComponentDefinition _componentDefinition = _surfaceBody.Parent as ComponentDefinition;
                                if (_componentDefinition != null)
                                {
                                    // The drawing is reached from _inventorNote through the note's
                                    // parent's parent, so this method depends on that field being
                                    // set before it is called.
                                    DrawingDocument _drawing = _inventorNote.Parent.Parent as DrawingDocument;
                                    if (_drawing != null)
                                    {
                                        // OfType<Document> copies the referenced documents into a
                                        // 0-based list, which is why one is added to the IndexOf
                                        // result.
                                        List<Document> allDrawingDocuments = _drawing.AllReferencedDocuments.OfType<Document>().ToList();
                                        leaderNoteTargetIndex = allDrawingDocuments.IndexOf(_componentDefinition.Document as Document);
                                        leaderNoteTargetIndex = leaderNoteTargetIndex + 1;
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
                leaderNoteTargetIndex = 1;
            }
            catch (System.Exception)
            {
            }
        }

        public string FormattedString
        {
            // The string is rebuilt from the parts on every read, not taken from the value last
            // assigned, so parts emptied during parsing drop out.
            get
            {
                _formattedString = "";
                foreach (TORDARIX_TextPart _textPart in this)
                {
                    _formattedString += _textPart.FormattedText;
                }
                return _formattedString;
            }
            // Splits the markup into parts in text order. Runs of plain text become visible parts,
            // and self-closing tags become hidden parts. StyleOverride, Property, Bullet and
            // Numbering blocks are taken together with their closing tag, and any other tag runs
            // to the next occurrence of its name. A string without '<' becomes a single part, and
            // "" leaves the list empty.
            set
            {
                this.Clear();
                _formattedString = value;
                if (_formattedString == "") return;
                if (!_formattedString.Contains("<"))
                {
                    this.Add(new TORDARIX_TextPart(_formattedString, this._leaderNoteTargetIndex));
                }
                else
                {
                    int indexEnd = 0;
                    string _TextPart = "";
                    TORDARIX_TextPart _textPart;
                    for (int i = 0; i < _formattedString.Length; i++)
                    {
                        if (_formattedString[i] == '<')
                        {
                            indexEnd = _formattedString.IndexOf(">", i);
                            // A tag is self-closing when the character before its first '>' is
                            // '/'. For example, "<DrawingViewName/>" becomes one hidden part and i
                            // moves onto its '>', so the checks below look at the characters after
                            // that '>'.
                            if (indexEnd != -1 && _formattedString[indexEnd - 1] == '/')
                            {
                                _TextPart = _formattedString.Substring(i, indexEnd - i + 1);
                                i = indexEnd;
                                this.Add(new TORDARIX_TextPart(_TextPart, this._leaderNoteTargetIndex, false));
                            }
                            // Each of these guards stops parsing once i has reached the last
                            // character, so index i + 1 is never read past the end.
                            if (i >= _formattedString.Length - 1) return;
                            if (_formattedString[i + 1] == 'S' && _formattedString[i + 2] == 't' && _formattedString[i + 3] == 'y' &&
                                _formattedString[i + 4] == 'l' && _formattedString[i + 5] == 'e' && _formattedString[i + 6] == 'O' &&
                                _formattedString[i + 7] == 'v' && _formattedString[i + 8] == 'e' && _formattedString[i + 9] == 'r' &&
                                _formattedString[i + 10] == 'r' && _formattedString[i + 11] == 'i' && _formattedString[i + 12] == 'd' &&
                                _formattedString[i + 13] == 'e')
                            {
                                // The block ends at the first "</StyleOverride>" after i, and its
                                // 16 characters are included. For example, in "<StyleOverride
                                // Bold='True'>Hi</StyleOverride>" the closing tag starts at 29, so
                                // the part covers characters 0 to 44 (the whole string) and i
                                // becomes 44.
                                indexEnd = _formattedString.IndexOf("</StyleOverride>", i);
                                _TextPart = _formattedString.Substring(i, indexEnd - i + 16);
                                _textPart = new TORDARIX_TextPart(_TextPart, this._leaderNoteTargetIndex, false);
                                // A style block whose text is a parameter or a dimension value
                                // stays a hidden part. Any other block is parsed again as a
                                // visible part, and the first part is discarded.
                                if (_textPart.Text.StartsWith("<Parameter") && _textPart.Text.EndsWith("Parameter>"))
                                {
                                    _textPart.DisplayInList = false;
                                    this.Add(_textPart);
                                }
                                else if (_textPart.Text.Trim().Equals("<DimensionValue/>"))
                                {
                                    _textPart.DisplayInList = false;
                                    this.Add(_textPart);
                                }
                                else
                                {
                                    this.Add(new TORDARIX_TextPart(_TextPart, this._leaderNoteTargetIndex));
                                }
                                i = indexEnd + 15;
                            }
                            if (i >= _formattedString.Length - 1) return;
                            if (_formattedString[i + 1] == 'P' && _formattedString[i + 2] == 'r' && _formattedString[i + 3] == 'o' &&
                                _formattedString[i + 4] == 'p' && _formattedString[i + 5] == 'e' && _formattedString[i + 6] == 'r' &&
                                _formattedString[i + 7] == 't' && _formattedString[i + 8] == 'y')
                            {
                                // "</Property>" is 11 characters long. i is left on its '>' so the
                                // loop increment steps past it; Bullet (9 characters) and
                                // Numbering (12) below follow the same pattern.
                                indexEnd = _formattedString.IndexOf("</Property>", i);
                                _TextPart = _formattedString.Substring(i, indexEnd - i + 11);
                                this.Add(new TORDARIX_TextPart(_TextPart, this._leaderNoteTargetIndex));
                                i = indexEnd + 11 - 1;
                            }
                            if (i >= _formattedString.Length - 1) return;
                            if (_formattedString[i + 1] == 'B' && _formattedString[i + 2] == 'u' && _formattedString[i + 3] == 'l' &&
                                _formattedString[i + 4] == 'l' && _formattedString[i + 5] == 'e' && _formattedString[i + 6] == 't')
                            {
                                indexEnd = _formattedString.IndexOf("</Bullet>", i);
                                _TextPart = _formattedString.Substring(i, indexEnd - i + 9);
                                this.Add(new TORDARIX_TextPart(_TextPart, this._leaderNoteTargetIndex));
                                i = indexEnd + 9 - 1;
                            }
                            if (i >= _formattedString.Length - 1) return;
                            if (_formattedString[i + 1] == 'N' && _formattedString[i + 2] == 'u' && _formattedString[i + 3] == 'm' &&
                                _formattedString[i + 4] == 'b' && _formattedString[i + 5] == 'e' && _formattedString[i + 6] == 'r' &&
                                _formattedString[i + 7] == 'i' && _formattedString[i + 8] == 'n' && _formattedString[i + 9] == 'g')
                            {
                                indexEnd = _formattedString.IndexOf("</Numbering>", i);
                                _TextPart = _formattedString.Substring(i, indexEnd - i + 12);
                                this.Add(new TORDARIX_TextPart(_TextPart, this._leaderNoteTargetIndex));
                                i = indexEnd + 12 - 1;
                            }
                            if (i >= _formattedString.Length - 1) return;
                            // Any other tag: its name is the text up to the first space, with '<'
                            // removed. The part runs from '<' to the '>' after the next occurrence
                            // of that name beyond the opening tag's '>'. For "<Parameter
                            // a='1'>5</Parameter>" the name is "Parameter" and the whole string
                            // becomes one hidden part.
                            string xyz = _formattedString.Substring(i).Split(new char[] { ' ' })[0].Replace("<", "");
                            int iIndex1 = _formattedString.IndexOf(">", i);
                            if (iIndex1 != -1)
                            {
                                int iIndex2 = _formattedString.IndexOf(xyz, iIndex1);
                                if (iIndex2 != -1)
                                {
                                    int iIndex3 = _formattedString.IndexOf(">", iIndex2);
                                    if (iIndex3 == -1) return;
                                    if (iIndex3 == i) continue;
                                    this.Add(new TORDARIX_TextPart(_formattedString.Substring(i, iIndex3 - i + 1), this._leaderNoteTargetIndex, false));
                                    i = iIndex3;
                                }
                            }

                            if (i >= _formattedString.Length - 1) return;
                        }
                        else
                        {
                            // Plain text runs to the next '<' or to the end. i is set to one
                            // before the '<' so the loop increment lands on it; for "ab<Bullet
                            // ...>" the part is "ab".
                            indexEnd = _formattedString.IndexOf("<", i);

                            if (indexEnd == -1)
                            {
                                _TextPart = _formattedString.Substring(i, _formattedString.Length - i);
                                i = _formattedString.Length;
                            }
                            else
                            {
                                _TextPart = _formattedString.Substring(i, indexEnd - i);
                                i = indexEnd - 1;
                            }
                            this.Add(new TORDARIX_TextPart(_TextPart, this._leaderNoteTargetIndex));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the translated markup part by part and reports one combined status. Each part
        /// either keeps its formatted text, re-emits its property tag, or is looked up and
        /// rewrapped in its original opening and closing tags.
        /// </summary>
        public string GetTranslatedFormattedString(out LogTranslationItem.LogTranslationStatus status)
        {
            string translatedFormattedString = "";
            string DataRecord;
            string TranslatedText;
            string test = "";
            LogTranslationItem.LogTranslationStatus translationResult = LogTranslationItem.LogTranslationStatus.Untested;
            List<LogTranslationItem.LogTranslationStatus> translationResultList = new List<LogTranslationItem.LogTranslationStatus>();
            foreach (TORDARIX_TextPart _textPart in this)
            {
                // TrimEnd and TrimStart with an empty array trim white space, so an
                // all-white-space part is copied unchanged.
                if (_textPart.Text.TrimEnd(new char[0]).TrimStart(new char[0]) == "")
                {
                    translatedFormattedString += _textPart.FormattedText;
                    translationResultList.Add(LogTranslationItem.LogTranslationStatus.IgnoreEmpty);
                }
                else if (DrawingNode.ApplyFilters(_textPart.Text, ""))
                {
                    translatedFormattedString += _textPart.FormattedText;
                    translationResultList.Add(LogTranslationItem.LogTranslationStatus.IgnoreTCh);
                }
                else if (TORDARIX_Utility.IsNumeric(test = _textPart.Text) && _textPart.PropertyFormattedString != "")
                {
                    if (_textPart.StyleFormattedStrings.Count > 0)
                    {
                        foreach (string styleFormattedString in _textPart.StyleFormattedStrings)
                        {
                            translatedFormattedString += styleFormattedString;
                        }
                    }
                    translatedFormattedString += _textPart.PropertyFormattedString + "</Property>";
                    if (_textPart.StyleFormattedStrings.Count > 0)
                    {
                        foreach (string styleFormattedString in _textPart.StyleFormattedStrings)
                        {
                            translatedFormattedString += "</StyleOverride>";
                        }
                    }
                }
                else
                {
                    test = _textPart.Text;
                    // The lookup key is the trimmed text, but the translation replaces it inside
                    // the untrimmed text, so surrounding spaces survive. For example, " Bolt "
                    // with "Bolt" translated to "Vis" yields " Vis ".
                    if (TranslationObject.EntityExists(_textPart.Text.TrimEnd(new char[0]).TrimStart(new char[0]), TORDARIX_Utility.SourceLanguage, TORDARIX_Utility.TargetLanguage))
                    {
                        DataRecord = _textPart.Text.TrimEnd(new char[0]).TrimStart(new char[0]);
                        // The lookup fills translationResult, and it is recorded for this part.
                        TranslatedText = TranslationObject.GetTranslatedString(DataRecord, TORDARIX_Utility.SourceLanguage, TORDARIX_Utility.TargetLanguage, true, ref translationResult);
                        translationResultList.Add(translationResult);
                        test = _textPart.Text.Replace(DataRecord, TranslatedText);
                    }
                    else if (_textPart.Text.TrimEnd(new char[0]).TrimStart(new char[0]) == "" || _textPart.DisplayInList == false)
                    {
                        translationResultList.Add(LogTranslationItem.LogTranslationStatus.IgnoreEmpty);
                    }
                    else
                    {
                        translationResultList.Add(LogTranslationItem.LogTranslationStatus.TranslationMissing);
                    }
                    // Opening tags are written in the order bullet, numbering, styles, derived
                    // property. The closing tags follow the text below.
                    if (_textPart.BulletFormattedString != "")
                    {
                        translatedFormattedString += _textPart.BulletFormattedString;
                    }
                    if (_textPart.NumberingFormattedString != "")
                    {
                        translatedFormattedString += _textPart.NumberingFormattedString;
                    }
                    if (_textPart.StyleFormattedStrings.Count > 0)
                    {
                        foreach (string styleFormattedString in _textPart.StyleFormattedStrings)
                        {
                            translatedFormattedString += styleFormattedString;
                        }
                    }
                    if (_textPart.DerivedFormattedString != "")
                    {
                        translatedFormattedString += _textPart.DerivedFormattedString;
                    }
                    // Visible parts were unmasked when read through Text, so they are masked again
                    // before going back into markup. Hidden parts are tags and are written raw.
                    if (_textPart.DisplayInList)
                    {
                        translatedFormattedString += TORDARIX_TextPart.MaskSpecialCharacters(test);
                    }
                    else
                    {
                        translatedFormattedString += test;
                    }
                    if (_textPart.DerivedFormattedString != "")
                    {
                        translatedFormattedString += "</DerivedProperty>";
                    }
                    if (_textPart.StyleFormattedStrings.Count > 0)
                    {
                        foreach (string styleFormattedString in _textPart.StyleFormattedStrings)
                        {
                            translatedFormattedString += "</StyleOverride>";
                        }
                    }
                    if (_textPart.BulletFormattedString != "")
                    {
                        translatedFormattedString += "</Bullet>";
                    }
                    if (_textPart.NumberingFormattedString != "")
                    {
                        translatedFormattedString += "</Numbering>";
                    }
                }
            }
            // If every status is the same, that status is reported. Otherwise Untested wins over
            // TranslationMissing, which wins over TranslationFound; for example, IgnoreEmpty plus
            // TranslationFound gives TranslationFound. An empty list, such as a note holding only
            // numeric properties, also gives TranslationFound.
            if (translationResultList.Distinct().Count() == 1) status = translationResultList[0];
            else if (translationResultList.Contains(LogTranslationItem.LogTranslationStatus.Untested)) status = LogTranslationItem.LogTranslationStatus.Untested;
            else if (translationResultList.Contains(LogTranslationItem.LogTranslationStatus.TranslationMissing)) status = LogTranslationItem.LogTranslationStatus.TranslationMissing;
            else status = LogTranslationItem.LogTranslationStatus.TranslationFound;
            return translatedFormattedString;
        }

        /// <summary>
        /// Selects which text of a drawing view the three-argument constructor parses.
        /// </summary>
        public enum DrawingViewEnum
        {
            DrawingViewName,
            DrawingViewLabel
        };

        public DrawingNote InventorNote
        {
            get
            {
                return _inventorNote;
            }
            set
            {
                _inventorNote = value;
            }
        }

        public TextBox InventorTextBox
        {
            get
            {
                return _inventorTextBox;
            }
            set
            {
                _inventorTextBox = value;
            }
        }

        public DrawingViewLabel InventorDrawingViewLabel
        {
            get { return _inventorDrawingViewLabel; }
            set { _inventorDrawingViewLabel = value; }
        }

        public DrawingView InventorDrawingView
        {
            get { return _inventorDrawingView; }
            set { _inventorDrawingView = value; }
        }

        /// <summary>
        /// NewText is parsed first, and what is written is the concatenation of the parts. A part
        /// that resolved to empty is therefore left out. Only the first wrapped object that is not
        /// null, in the order note, text box, label, view name, is written.
        /// </summary>
        public void SetInventorObjectText(string NewText)
        {
            // Reading FormattedString back returns each part's markup rather than its resolved
            // text, so property tags are written back as tags.
            this.FormattedString = NewText;
            if (_inventorNote != null)
            {
                _inventorNote.FormattedText = this.FormattedString;
            }
            else if (_inventorTextBox != null)
            {
                _inventorTextBox.FormattedText = this.FormattedString;
            }
            else if (_inventorDrawingViewLabel != null)
            {
                _inventorDrawingViewLabel.FormattedText = this.FormattedString;
            }
            else if (_inventorDrawingView != null)
            {
                _inventorDrawingView.Name = this.FormattedString;
            }
        }

        /// <summary>
        /// Concatenates each part's Text: visible text unmasked, property tags as their resolved
        /// values, and hidden tags raw.
        /// </summary>
        internal string GetText()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (TORDARIX_TextPart _textPart in this)
            {
                sb.Append(_textPart.Text);
            }
            return sb.ToString();
        }
    }
}
