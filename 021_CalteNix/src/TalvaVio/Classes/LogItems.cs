using System;
using System.Collections.Generic;

namespace TalvaVio
{
    /// <summary>
    /// Translation log of one run over several drawings (translate all / publish), written to
    /// TranslationLogs\*.xml and shown by the log viewer.
    /// </summary>
    [Serializable]
    public class LogBatchItem
    {
        public string BatchName = "";
        public List<LogDrawingItem> Drawings = new List<LogDrawingItem>();

        public LogBatchItem()
        {
        }

        public LogBatchItem(string BatchName)
        {
            this.BatchName = BatchName;
        }
    }

    /// <summary>
    /// Translation log of one drawing: every text met, with its object type and result.
    /// </summary>
    [Serializable]
    public class LogDrawingItem
    {
        public string DrawingName = "";
        public List<LogTranslationItem> Translations = new List<LogTranslationItem>();

        public LogDrawingItem()
        {
        }

        public LogDrawingItem(string DrawingName)
        {
            this.DrawingName = DrawingName;
        }
    }

    /// <summary>
    /// One text of a drawing and what became of it.
    /// </summary>
    [Serializable]
    public class LogTranslationItem
    {
        public enum LogTranslationStatus
        {
            SuccessfulTranslation,
            NeutralText,
            MissingTranslation,
            TranslationError,
            EmptyObject,
            TranslationImpossible,
            PropertyNotFound,
            IgnoreEmpty,
            IgnoreTCh,
            TranslationFound,
            TranslationMissing,
            Untested
        }

        public LogTranslationStatus translationStatus;
        public string objectType = "";
        public string sourceText = "";

        public LogTranslationItem()
        {
        }

        public LogTranslationItem(LogTranslationStatus translationStatus, string objectType, string sourceText)
        {
            this.translationStatus = translationStatus;
            this.objectType = objectType;
            this.sourceText = sourceText;
        }
    }
}
