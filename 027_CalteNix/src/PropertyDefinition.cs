/*
 * Parses Inventor formatted-text fragments. A property definition reads the attributes of a
 * property tag and looks up the property's value, either in the current drawing or in one of its
 * referenced documents. A text part strips wrapper tags from one fragment to leave its display
 * text. Assigning FormattedText does that work: it builds a property definition when a property
 * tag is present, resolves it against TORDARIX_TMM_Inventor.CurrentDrawing, then removes derived,
 * style, bullet and numbering tags. It keeps each removed opening tag so callers can wrap new text
 * in the same markup. Static helpers convert between the five XML entities and their characters.
 */
using Inventor;
using System.Collections.Generic;
using System.Linq;

namespace CalteNix
{
    public class TORDARIX_PropertyDefinition
    {
        public string _propertyDocument;
        public string _propertySet;
        public string _property;
        public string _formatID;
        public string _propertyID;
        /// <summary>
        /// 1-based index into the drawing's AllReferencedDocuments, used only when the tag does not
        /// name the drawing as its document.
        /// </summary>
        public int _modelPropertyIndex;

        public TORDARIX_PropertyDefinition()
        { }

        /// <summary>
        /// Each attribute is extracted on its own by its key, so a key missing from the tag leaves
        /// that field as "". For example, "&lt;Property Document='drawing' PropertySet='Set A'
        /// Property='Title'&gt;" gives "drawing", "Set A" and "Title", with FormatID and PropertyID
        /// left empty.
        /// </summary>
        public TORDARIX_PropertyDefinition(string FormattedText, int modelPropertyIndex)
        {
            this._propertyDocument = this.GetFormattedPropertyInformation(FormattedText, "Property Document='");
            this._propertySet = this.GetFormattedPropertyInformation(FormattedText, "PropertySet='");
            this._property = this.GetFormattedPropertyInformation(FormattedText, "Property='");
            this._formatID = this.GetFormattedPropertyInformation(FormattedText, "FormatID='");
            this._propertyID = this.GetFormattedPropertyInformation(FormattedText, "PropertyID='");
            this._modelPropertyIndex = modelPropertyIndex;
        }

        /// <summary>
        /// Copies the characters after the first occurrence of the key, up to but not including the
        /// next character with code 39, a single quote, which closes each value. A key that isn't
        /// found gives "", and a value with no closing quote runs to the end of the text.
        /// </summary>
        private string GetFormattedPropertyInformation(string FormattedText, string InformationType)
        {
            string sReturn = "";
            int PropertyDocumentIndex = FormattedText.IndexOf(InformationType);
            if (PropertyDocumentIndex > -1)
            {
                PropertyDocumentIndex = PropertyDocumentIndex + InformationType.Length;
                for (int i = PropertyDocumentIndex; i < FormattedText.Length; i++)
                {
                    if (System.Convert.ToInt32(FormattedText[i]) == 39) return sReturn;
                    sReturn = sReturn + FormattedText[i].ToString();
                }
            }
            return sReturn;
        }

        /// <summary>
        /// The two branches fail differently. The drawing branch returns null on any exception,
        /// which TORDARIX_TextPart treats as "drop this part". The model branch returns "Missing
        /// Model Property" or "Error", and these become visible text.
        /// </summary>
        public string GetPropertyValue(DrawingDocument CurrentDrawing)
        {
            // Only the exact lower-case value "drawing" selects the drawing's own property sets.
            // Any other value, including "" from a missing key, reads from a referenced document.
            if (this._propertyDocument == "drawing")
            {
                try
                {
                    return CurrentDrawing.PropertySets[this._propertySet][this._property].Value.ToString();
                }
                catch
                {
                    return null;
                }
            }
            else
            {
                try
                {
                    // AllReferencedDocuments is indexed from 1, so with no references a fixed text
                    // is returned before any index is tried.
                    if (CurrentDrawing.AllReferencedDocuments.Count == 0)
                        return "Missing Model Property";
                    if (CurrentDrawing.AllReferencedDocuments[this._modelPropertyIndex] == null)
                        return "Missing Model Property";
                    // If the referenced object isn't a Document, the cast gives null. The
                    // resulting exception is caught and returned as "Error", as is a missing
                    // property set or property.
                    return (CurrentDrawing.AllReferencedDocuments[this._modelPropertyIndex] as Inventor.Document).PropertySets[this._propertySet][this._property].Value.ToString().ToString();
                }
                catch
                {
                    return "Error";
                }
            }
        }
    }

    /// <summary>
    /// One fragment of a note's formatted text, with its plain text and the opening tags that
    /// wrapped it. DisplayInList marks fragments holding ordinary text, whose entities are unmasked
    /// on read, as opposed to embedded tags.
    /// </summary>
    public class TORDARIX_TextPart
    {
        private string _text = "";
        private string _formattedText = "";

        private System.Collections.Generic.List<string> _styleFormattedStrings = new System.Collections.Generic.List<string>();
        private string _bulletFormattedString = "";
        private string _numberingFormattedString = "";
        private string _propertyFormattedString = "";
        private string _derivedFormattedString = "";
        private bool _displayInList = true;
        /// <summary>
        /// Defaults to 1, the first referenced document, when no index is passed in.
        /// </summary>
        private int _modelPropertyIndex = 1;
        private TORDARIX_PropertyDefinition _propertyDefinition = null;

        public TORDARIX_TextPart()
        { }

        /// <summary>
        /// ModelPropertyIndex must be set before FormattedText, because the FormattedText setter
        /// builds the property definition from it immediately.
        /// </summary>
        public TORDARIX_TextPart(string argFormattedString, int modelPropertyIndex)
        {
            this.ModelPropertyIndex = modelPropertyIndex;
            this.FormattedText = argFormattedString;
        }

        /// <summary>
        /// DisplayInList is applied after parsing. The setter never reads it, so only the Text
        /// getter and callers see it.
        /// </summary>
        public TORDARIX_TextPart(string argFormattedString, int modelPropertyIndex, bool argDisplayInList)
        {
            this.ModelPropertyIndex = modelPropertyIndex;
            this.FormattedText = argFormattedString;
            this.DisplayInList = argDisplayInList;
        }

        public int ModelPropertyIndex
        {
            get
            {
                return _modelPropertyIndex;
            }
            set
            {
                _modelPropertyIndex = value;
            }
        }

        public List<string> StyleFormattedStrings
        {
            get
            {
                return _styleFormattedStrings;
            }
            set
            {
                _styleFormattedStrings = value;
            }
        }

        public string BulletFormattedString
        {
            get
            {
                return _bulletFormattedString;
            }
            set
            {
                _bulletFormattedString = value;
            }
        }

        public string NumberingFormattedString
        {
            get
            {
                return _numberingFormattedString;
            }
            set
            {
                _numberingFormattedString = value;
            }
        }

        public string PropertyFormattedString
        {
            get
            {
                return _propertyFormattedString;
            }
            set
            {
                _propertyFormattedString = value;
            }
        }

        public string DerivedFormattedString
        {
            get
            {
                return _derivedFormattedString;
            }
            set
            {
                _derivedFormattedString = value;
            }
        }

        public bool DisplayInList
        {
            get
            {
                return _displayInList;
            }
            set
            {
                _displayInList = value;
            }
        }

        public TORDARIX_PropertyDefinition PropertyDefinition
        {
            get
            {
                return _propertyDefinition;
            }
            set
            {
                _propertyDefinition = value;
            }
        }

        /// <summary>
        /// Parsing happens on each assignment. Each tag kind's stored opening tag is overwritten
        /// only when the new text contains that kind of tag.
        /// </summary>
        public string FormattedText
        {
            get
            {
                return _formattedText;
            }

            set
            {
                _formattedText = value;

                int index = 0;
                int indexLength = 0;

                // _text starts as the whole fragment, and each step below removes one kind of tag
                // from it.
                _text = _formattedText;

                // Only the first property tag is read, and _text becomes the resolved value, so
                // later steps remove tags from that value rather than from the markup. For
                // example, "<Property ... Property='Title'>x</Property>" yields the Title value,
                // not "x".
                if (_formattedText.Contains("<Property"))
                {
                    index = _formattedText.IndexOf("<Property");
                    indexLength = _formattedText.IndexOf(">", index);
                    // The stored string runs from '<' through the first '>' after it, so it holds
                    // only the opening tag; callers add the closing tag themselves.
                    _propertyFormattedString = _formattedText.Substring(index, indexLength - index + 1);
                    this.PropertyDefinition = new TORDARIX_PropertyDefinition(_propertyFormattedString, this._modelPropertyIndex);
                    // The lookup uses whatever drawing TORDARIX_TMM_Inventor.CurrentDrawing holds
                    // at this moment, so that value must be set before parts are created.
                    _text = this.PropertyDefinition.GetPropertyValue(TORDARIX_TMM_Inventor.CurrentDrawing);
                }
                // A null value comes from a failed drawing-property lookup. The part is emptied so
                // it adds nothing when the note reassembles its formatted text.
                if (_text == null)
                {
                    _formattedText = "";
                    _text = "";
                    return;
                }

                if (_formattedText.Contains("<Derived"))
                {
                    index = _formattedText.IndexOf("<Derived");
                    indexLength = _formattedText.IndexOf(">", index);
                    _derivedFormattedString = _formattedText.Substring(index, indexLength - index + 1);
                    _text = _text.Replace(_derivedFormattedString, "").Replace("</DerivedProperty>", "");
                }
                if (_text == null)
                {
                    _formattedText = "";
                    _text = "";
                    return;
                }

                // Collects every distinct StyleOverride opening tag, outermost first. Replace
                // removes each found tag and all identical copies from the working copy, so the
                // loop ends and stores duplicates once. For example, "<StyleOverride
                // Bold='True'><StyleOverride Italic='True'>Hi</StyleOverride></StyleOverride>"
                // stores two tags and leaves "Hi".
                if (_formattedText.Contains("<StyleOverride"))
                {
                    string CurrentFormattedText = _formattedText;
                    _styleFormattedStrings = new List<string>();
                    while (CurrentFormattedText.IndexOf("<StyleOverride") > -1)
                    {
                        index = CurrentFormattedText.IndexOf("<StyleOverride");
                        indexLength = CurrentFormattedText.IndexOf(">", index);
                        _styleFormattedStrings.Add(CurrentFormattedText.Substring(index, indexLength - index + 1));
                        CurrentFormattedText = CurrentFormattedText.Replace(_styleFormattedStrings.Last(), "");
                    }
                    if (_styleFormattedStrings.Count > 0)
                    {
                        foreach (string styleFormattedString in _styleFormattedStrings)
                        {
                            _text = _text.Replace(styleFormattedString, "");
                        }
                    }
                    _text = _text.Replace("</StyleOverride>", "");
                }
                if (_text == null)
                {
                    _formattedText = "";
                    _text = "";
                    return;
                }

                // Bullet and numbering each keep just one opening tag, the first found, while
                // their closing tags are removed from _text.
                if (_formattedText.Contains("<Bullet"))
                {
                    index = _formattedText.IndexOf("<Bullet");
                    indexLength = _formattedText.IndexOf(">", index);
                    _bulletFormattedString = _formattedText.Substring(index, indexLength - index + 1);
                    _text = _text.Replace(_bulletFormattedString, "").Replace("</Bullet>", "");
                }
                if (_text == null)
                {
                    _formattedText = "";
                    _text = "";
                    return;
                }

                if (_formattedText.Contains("<Numbering"))
                {
                    index = _formattedText.IndexOf("<Numbering");
                    indexLength = _formattedText.IndexOf(">", index);
                    _numberingFormattedString = _formattedText.Substring(index, indexLength - index + 1);
                    _text = _text.Replace(_numberingFormattedString, "").Replace("</Numbering>", "");
                }
                if (_text == null)
                {
                    _formattedText = "";
                    _text = "";
                    return;
                }

                // These placeholders make up the whole text of a self-closing tag part. Blanking
                // them means translation treats them as empty text and copies the markup
                // unchanged.
                if (_text == "<DrawingViewName/>" || _text == "<DrawingViewScale/>")
                {
                    _text = "";
                }
            }
        }

        /// <summary>
        /// Visible parts return their text with entities unmasked, so "A &amp;amp; B" reads as "A
        /// &amp; B"; hidden parts return it raw.
        /// </summary>
        public string Text
        {
            get
            {
                if (this.DisplayInList)
                {
                    return ReplaceMaskedCharacters(this._text);
                }
                return this._text;
            }

            set
            {
                this._text = value;
            }
        }

        /// <summary>
        /// Reverses the five entities written by MaskSpecialCharacters.
        /// </summary>
        internal static string ReplaceMaskedCharacters(string _text)
        {
            return _text.Replace("&amp;", "&").Replace("&gt;", ">").Replace("&lt;", "<").Replace("&apos;", "'").Replace("&quot;", "\"");
        }

        internal static string MaskSpecialCharacters(string _text)
        {
            // "&" must be replaced first, or the entities produced afterwards would be masked
            // again. For example, "a<b" would become "a&amp;lt;b" instead of "a&lt;b".
            return _text.Replace("&", "&amp;").Replace(">", "&gt;").Replace("<", "&lt;").Replace("'", "&apos;").Replace("\"", "&quot;");
        }
    }
}
