/*
 * Pairs a translated string with a language, where the language name comes from a numeric ID
 * string when that ID is one the setter knows. The constructor sends the ID through the LanguageID
 * setter so Language is filled, while the translation is stored directly in its field.
 */
namespace CalteNix
{
    internal class FX64MaterialLocalizationTable
    {
        private string _languageID = "";
        private string _language = "";
        private string _translation = "";

        public FX64MaterialLocalizationTable(string argLanguageID, string argTranslation)
        {
            this.LanguageID = argLanguageID;
            this._translation = argTranslation;
        }

        /// <summary>
        /// Write-only: the ID is stored but can't be read back, so Language is the only readable
        /// result. The mapping compares exact strings, so "1031" matches but " 1031" or "01031"
        /// does not.
        /// </summary>
        public string LanguageID
        {
            set
            {
                switch (value)
                {
                    case "1031":
                        this._language = "German";
                        break;

                    case "1033":
                        this._language = "English";
                        break;

                    case "1028":
                        this._language = "Taiwan";
                        break;

                    case "1029":
                        this._language = "Czech";
                        break;

                    case "1036":
                        this._language = "French";
                        break;

                    case "1038":
                        this._language = "Hungarian";
                        break;

                    case "1040":
                        this._language = "Italian";
                        break;

                    case "1041":
                        this._language = "Japanese";
                        break;

                    case "1042":
                        this._language = "Korean";
                        break;

                    case "1045":
                        this._language = "Polish";
                        break;

                    case "1046":
                        this._language = "Portoguese";
                        break;

                    case "1049":
                        this._language = "Russian";
                        break;

                    case "2052":
                        this._language = "Chinese";
                        break;

                    case "3082":
                        this._language = "Spanish";
                        break;

                    // An unknown ID leaves _language unchanged. That is "" on a new object, or the
                    // name from an earlier ID; for example, setting "1031" and then "9999" keeps
                    // "German".
                    default:
                        break;
                }
                // The ID is stored whether or not it was recognised.
                this._languageID = value;
            }
        }

        /// <summary>
        /// Setting Language directly overrides whatever the last ID produced.
        /// </summary>
        public string Language
        {
            get
            {
                return this._language;
            }

            set
            {
                this._language = value;
            }
        }

        public string Translation
        {
            get
            {
                return this._translation;
            }

            set
            {
                this._translation = value;
            }
        }
    }
}
