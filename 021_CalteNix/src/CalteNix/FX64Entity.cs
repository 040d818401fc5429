using System;
using System.Collections.Generic;
using System.Linq;

namespace CalteNix
{
    /// <summary>
    /// One expression of the translation database: its text in every language of the database,
    /// kept in the order of Trans.Languages.
    /// </summary>
    [Serializable]
    public class FX64Entity
    {
        private List<FX64Localization> _localizations = new List<FX64Localization>();

        public List<FX64Localization> Localizations
        {
            get { return _localizations; }
            set { _localizations = value; }
        }

        /// <summary>
        /// Adds the text of a language the entity does not hold yet; a language it already holds
        /// keeps its text.
        /// </summary>
        public void AddNewLocalization(string LangCode, string Value, string ModifiedBy)
        {
            if (_localizations.Any(loc => loc.LangCode == LangCode)) return;
            _localizations.Add(new FX64Localization(LangCode, Value, ModifiedBy));
        }

        /// <summary>
        /// "[VAR]" for an expression with variable parts, "NEUTRAL" for one that reads the same in
        /// every language, else "TEXT".
        /// </summary>
        public string GetType(Trans TranslationObject)
        {
            if (_localizations.Any(loc => loc.Value != null && loc.Value.ToUpper().Contains("[VAR]"))) return "[VAR]";
            if (IsNeutral) return "NEUTRAL";
            return "TEXT";
        }

        public bool IsNeutral
        {
            get
            {
                return _localizations.Count > 1 && _localizations[0].Value != Trans.NOT_TRANSLATED && _localizations[0].Value != "" &&
                       _localizations.All(loc => loc.Value == _localizations[0].Value);
            }
        }

        /// <summary>
        /// A neutral expression gets the source language text in every language; making it
        /// translatable again marks the other languages as not translated.
        /// </summary>
        public void SetNeutral(Trans TranslationObject, bool Neutral)
        {
            int source = TranslationObject.GetLanguageIndex(TORDARIX_Utility.SourceLanguage);
            if (source < 0 || source >= _localizations.Count) return;
            for (int i = 0; i < _localizations.Count; i++)
            {
                if (i == source) continue;
                _localizations[i].Value = Neutral ? _localizations[source].Value : Trans.NOT_TRANSLATED;
                _localizations[i].LastModifiedBy = TORDARIX_Utility.UserName;
                _localizations[i].LastModified = DateTime.Now;
            }
            TranslationObject.Dirty = true;
        }
    }

    /// <summary>
    /// The text of an expression in one language, with who changed it last and when.
    /// </summary>
    [Serializable]
    public class FX64Localization
    {
        public string LangCode { get; set; } = "";
        public string Value { get; set; } = "";
        public string LastModifiedBy { get; set; } = "";
        public DateTime LastModified { get; set; } = DateTime.Now;

        public FX64Localization()
        {
        }

        public FX64Localization(string LangCode, string Value, string ModifiedBy)
        {
            this.LangCode = LangCode;
            this.Value = Value;
            this.LastModifiedBy = ModifiedBy;
        }
    }
}
