using System;
using System.Collections.Generic;
using Inventor;
using System.Linq;
using System.Text;

/// <summary>
/// This class represents a collection of custom iProperties. The data is stored in a two dimensional list. 
/// A row is represented by a list of LanguageProperty classes. Each LanguageProperty is somewhat a combination between
/// an iProperty and its value in a specific language. 
/// </summary>
namespace iPropertySettings
{
    public class iPropertySettings
    {
        /// <summary>
        /// This list represents the language rows and their pairs of PropertyName + Value. All rows must contain
        /// the same PropertyNames, since every Language needs to have the same iProperties.
        /// </summary>
        List<List<LanguageProperty>> propertyTable = new List<List<LanguageProperty>>();
        public List<List<LanguageProperty>> PropertyTable { get => propertyTable; set => propertyTable = value; }


        /// <summary>
        /// /// This subclass represents a single iProperty for a single language and its value as a string.
        /// </summary>
        public class LanguageProperty
        {
            /// <summary>
            /// This property checks if the PropertyValue string is null/empty and will write the PropertyExpression
            /// as VARstring instead.
            /// </summary>
            public string PropertyVARstring { get
                {
                    // A non-empty expression takes precedence over PropertyValue. A null value
                    // yields "", so this never returns null.
                    if (propertyExpression != null && propertyExpression != "")
                        return GetVARstringFromExpression(propertyExpression);
                    else if (propertyValue != null)
                        return propertyValue;
                    else
                        return "";
                } }



            string language = "";
            string propertyName = "";
            string propertyValue = "";
            string propertyExpression = "";

            public string PropertyValue { get => propertyValue; set => propertyValue = value; }
            public string PropertyExpression { get => propertyExpression; set => propertyExpression = value; }
            public string Language { get => language; set => language = value; }
            public string PropertyName { get => propertyName; set => propertyName = value; }

            public LanguageProperty(string Language, string PropertyName, string PropertyValue = "", string PropertyExpression = "")
            {
                this.Language = Language;
                this.PropertyName = PropertyName;
                this.PropertyValue = PropertyValue;
                this.PropertyExpression = PropertyExpression;
            }

            public LanguageProperty()
            {
            }

            /// <summary>
            /// Replaces each &lt;name&gt; in an "=" expression with [VAR] and keeps the text
            /// between them. "=&lt;Part Number&gt;-&lt;Rev&gt;" splits into "", "Part Number", "-",
            /// "Rev", "" and becomes "[VAR]-[VAR]". Text without a leading "=" is returned
            /// unchanged.
            /// </summary>
            private static string GetVARstringFromExpression(string Expression)
            {
                if (!Expression.StartsWith("="))
                    return Expression;

                string expr = Expression;
                expr = expr.Remove(0, 1);
                string[] block = expr.Split(new string[] { "<", ">" }, StringSplitOptions.None);

                StringBuilder returnString = new StringBuilder();
                // Even indexes hold literal text and odd indexes hold the bracketed names.
                for (int i = 0; i < block.Length; i += 2)
                {
                    returnString.Append(block[i]);
                    if (i + 2 < block.Length)
                    {
                        returnString.Append("[VAR]");
                    }
                }
                return returnString.ToString();
            }

            /// <summary>
            /// Rebuilds sourceExpression with each literal segment replaced by the matching segment
            /// of translatedVARString, keeping the bracketed names. ("=Size&lt;Part Number&gt;mm",
            /// "Size[VAR]mm", "Dim[VAR]mm") gives "=Dim&lt;Part Number&gt;mm". sourceVARString
            /// serves only for the segment-count check. Any mismatch or exception returns null, so
            /// callers must handle null.
            /// </summary>
            public static string GetTranslatedExpression(string sourceExpression, string sourceVARString, string translatedVARString)
            {
                try
                {
                    // A plain value has no names to keep, so the translated text is used as it is.
                    if (!sourceExpression.StartsWith("="))
                        return translatedVARString;
                    
                    //the variable names from layout are devided into sourceVARString and targetVARString.
                    var sourceVARArray = sourceVARString.Split(new string[] { "[VAR]" }, StringSplitOptions.None).ToList();
                    var targetVARArray = translatedVARString.Split(new string[] { "[VAR]" }, StringSplitOptions.None).ToList();

                    //check if the lists have the same size. (they should)
                    if (sourceVARArray.Count != targetVARArray.Count)
                    { return null; }

                    string expr = sourceExpression.Remove(0, 1);
                    string[] block = expr.Split(new string[] { "<", ">" }, StringSplitOptions.None);
                    StringBuilder returnString = new StringBuilder();
                    returnString.Append("=");

                    //Inventor puts it's variable names in <> brackets. This for loop puts all the variables near each
                    //other in series and finds their corresponding translations.
                    for (int i = 0; i < block.Length; i += 2)
                    {
                        int index = i / 2;
                        returnString.Append(targetVARArray[index]); //variable
                        if (i + 2 < block.Length)
                        {
                            returnString.Append("<");
                            returnString.Append(block[i + 1]); //:0
                            returnString.Append(">");
                        }
                    }

                    //returns the final string, with a prepended '=' and variable names mapped.
                    return returnString.ToString();
                }
                catch { return null; }

            }

            /// <summary>
            /// Two properties are equal only when all four strings match exactly, case-sensitively.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (!(obj is LanguageProperty))
                    return false;

                return Language == ((LanguageProperty)obj).Language && PropertyName == ((LanguageProperty)obj).PropertyName &&
                    PropertyValue == ((LanguageProperty)obj).PropertyValue && PropertyExpression == ((LanguageProperty)obj).PropertyExpression;
            }
        }

        /// <summary>
        /// a handy way to capture all containing column languages.
        /// </summary>
        public string[] ContainedLanguages
        { get { return propertyTable.SelectMany(row => row.Select(pair => pair.Language)).Distinct().ToArray(); } }

        /// <summary>
        /// returns a string of all iProperty names for a specified language (from the containing table).
        /// </summary>
        public string[] GetPropertyNamesByLanguage(string Language)
        {
            // Names come in first-appearance order without duplicates.
            return propertyTable.SelectMany(row => row.Where(pair => pair.Language == Language).Select(pair => pair.PropertyName)).Distinct().ToArray();
        }

        /// <summary>
        /// Retrieves a LanguageProperty from a single language row by the language name.
        /// </summary>
        public static LanguageProperty GetPropertyByLanguage(List<LanguageProperty> Row, string Language)
        { return Row.FirstOrDefault(lp => lp.Language == Language); }

        /// <summary>
        /// Retrieves an Inventor Property (main iProperty) by the Property name.
        /// </summary>
        public static Property GetPropertyByName(Document SourceDocument, string PropertyName)
        {
            // Searches the sets in document order and returns the first property with that exact
            // name. Returns null when nothing matches or the document is null.
            if (SourceDocument != null)
            {
            //traverse the document propertyset and return the iProperty with the hit name.
                return SourceDocument.PropertySets.OfType<PropertySet>().SelectMany(propSet => propSet.OfType<Property>()).FirstOrDefault(prop => prop.Name == PropertyName);
            }
            else return null;
        }

        /// <summary>
        /// Overriden equals operator.
        /// </summary>
        public override bool Equals(object obj)
        {
            // ContainedLanguages follows first appearance in the table, so the SequenceEqual below
            // is order-sensitive.
            var settings = obj as iPropertySettings;

            if (settings == null)
                return false;

            if (settings.ContainedLanguages.Length != ContainedLanguages.Length ||
                settings.PropertyTable.Count != PropertyTable.Count)
                return false;

            // Two empty settings count as equal.
            if (settings.ContainedLanguages.Length == 0 && settings.PropertyTable.Count == 0)
                return true;

            //after checking some general requirements (table size and languages found),
            //the iPropertySettings are passed to a custom compare function.
            if (settings.ContainedLanguages.SequenceEqual(ContainedLanguages) &&
                ComparePropertyTables(settings.PropertyTable, PropertyTable))
                return true;

            // When the contents differ, this falls back to reference equality.
            return base.Equals(obj);
        }

        /// <summary>
        /// The first SequenceEqual compares row lists by reference. The final check flattens both
        /// tables and compares cells in order with LanguageProperty.Equals.
        /// </summary>
        private bool ComparePropertyTables(List<List<LanguageProperty>> table1, List<List<LanguageProperty>> table2)
        {
            //both tables are the same, positively.
            if (table1.SequenceEqual(table2))
                return true;

            //tables have different sizes, unsuccessful.
            if (table1.Count != table2.Count)
                return false;

            //tables do not contains the same iProperty or contain properties not included in the other table. Unsuccessful.
            if (table1.Sum(prop => prop.Count) != table2.Sum(prop => prop.Count))
                return false;

            //can directly use SequenceEqual, since the order of the cells DOES matter.
            return table1.SelectMany(lp => lp).SequenceEqual(table2.SelectMany(lp => lp));
        }
    }
}
