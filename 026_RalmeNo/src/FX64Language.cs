/*
 * Each message is chosen by one check of the ini language: German when the [Localization] Language
 * value is "Deutsch", English otherwise. Every method rereads the German flag, so a language read
 * later takes effect on the next message.
 */
using System;

namespace RalmeNo
{
    /// <summary>
    /// Message texts of the plot add-in in the language of the ini file (German or English).
    /// </summary>
    public class FX64Language
    {
        private bool German
        {
            // The comparison is exact and case-sensitive, so "deutsch", an empty value or a
            // missing ini file all give English.
            get { return FX64_Utility.Language == "Deutsch"; }
        }

        public string ErrorMsgHelp()
        {
            return German ? "Die Hilfedatei konnte nicht geöffnet werden." : "The help file could not be opened.";
        }

        public string ErrorMsgServerStartFailed()
        {
            return German ? "Der TORDARIX Plot Job Server konnte nicht gestartet werden." : "The TORDARIX Plot Job Server could not be started.";
        }

        public string MessageConvertOnCloseFailed(string fileName)
        {
            // The file name is inserted exactly as passed, with no quotes around it.
            return German ? "Die Konvertierung beim Schließen von " + fileName + " konnte nicht gestartet werden." : "Conversion on close of " + fileName + " could not be started.";
        }

        public string MsgPopUpFileSuccess()
        {
            return German ? "TORDARIX Plot Job abgeschlossen." : "TORDARIX Plot job finished.";
        }

        public string MsgPopUpFileFailed()
        {
            return German ? "TORDARIX Plot Job fehlgeschlagen." : "TORDARIX Plot job failed.";
        }

        public string MsgPopUpFolderOpen()
        {
            return German ? "Klicken, um den Ausgabeordner zu öffnen." : "Click to open the output folder.";
        }
    }
}
