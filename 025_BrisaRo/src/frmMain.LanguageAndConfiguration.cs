/*
 * Builds the localized captions of the main settings form and handles its printer-configuration
 * and JPEG output controls. InitializeLanguage sets the thread culture from
 * TORDARIX_Utility.Language and then writes control texts, either looked up from _myLanguage by
 * key or chosen between hard-coded German and English strings. Loading a configuration runs a
 * fixed sequence: read the XML into _printerConfigs, replace printer names that are not installed,
 * write a backup copy, then rebuild the list views. _printerConfigs is the shared state: the open,
 * backup, refresh and save handlers all read or replace it. The remaining handlers keep the sheet
 * checkboxes mutually exclusive, enable the JPEG save-path controls, and check that a chosen
 * folder can be written to.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using System.Xml.XPath;
using System.IO;
using System.Reflection;
using System.Drawing.Imaging;
using TORDARIX_Utility = RalmeNo.FX64_Utility;

namespace BrisaRo
{
    public partial class frmMain : Form
    {
        #region Initialize language

        /// <summary>
        /// Sets the culture from TORDARIX_Utility.Language, then writes every caption, so it must
        /// run again after the language changes. Any value other than "Deutsch" falls back to
        /// English, so an unknown or empty setting gives English texts and the en-GB culture.
        /// </summary>
        private void InitializeLanguage()
        {
            // Any exception thrown by a lookup or an assignment jumps to the empty catch, so the
            // method returns without a message and the captions after the failing line keep
            // whatever text they had before.
            try
            {
                // The exact, case-sensitive string "Deutsch" selects German; "deutsch", null or
                // any other value takes the else branch. Application.CurrentCulture and
                // Thread.CurrentUICulture are both set, so number and date formatting and any
                // UI-culture-dependent lookup that runs later on this thread follow the same
                // language.
                if (TORDARIX_Utility.Language == "Deutsch")
                {
                    Thread t = Thread.CurrentThread;
                    CultureInfo ci = new CultureInfo("de-DE");
                    Application.CurrentCulture = ci;
                    t.CurrentUICulture = ci;
                }
                else
                {
                    Thread t = Thread.CurrentThread;
                    CultureInfo ci = new CultureInfo("en-GB");
                    Application.CurrentCulture = ci;
                    t.CurrentUICulture = ci;
                }

                // The build text comes from RalmeNo.PeldaRixVersion and is the same in both
                // languages.
                this.txtPlotBuild.Text = RalmeNo.PeldaRixVersion.PlotVersionLong;

                this.grpAutoConvert.Text = _myLanguage.GetString("grpAutoConvert");
                this.chkCreatePDF.Text = _myLanguage.GetString("chkCreatePDF");
                this.chkCreateTIFF.Text = _myLanguage.GetString("chkCreateTIFF");
                // The JPEG caption is derived from the TIFF caption rather than from its own key.
                // If the TIFF text is, for example, "Create TIFF files", the JPEG checkbox shows
                // "Create JPEG files"; if the TIFF text has no "TIFF" in it, both checkboxes show
                // the same text. This line must stay after the TIFF assignment, or it copies the
                // old TIFF caption.
                this.chkCreateJPEG.Text = this.chkCreateTIFF.Text.Replace("TIFF", "JPEG");
                this.chkCreateDWG.Text = _myLanguage.GetString("chkCreateDWG");
                this.chkCreateDXF.Text = _myLanguage.GetString("chkCreateDXF");
                // The DWF caption is made from the DXF caption the same way, by replacing "DXF"
                // with "DWF", so it depends on the line above having run first.
                this.chkCreateDWF.Text = this.chkCreateDXF.Text.Replace("DXF", "DWF");
                this.chkDirectPrint.Text = _myLanguage.GetString("chkDirectPrint");
                this.chkAutoCreate.Text = _myLanguage.GetString("chkAutoCreate");

                this.grpPDFSettings.Text = _myLanguage.GetString("grpPDFSettings");
                // A chained assignment: the right-most value is assigned to each label from right
                // to left, so all three resolution labels end up with the same text.
                this.labResolution_InventorTIFF.Text = this.labResolution_InventorPDF.Text = this.labResolution_InventorJPEG.Text = _myLanguage.GetString("labResolution");
                this.grpTIFFSettings.Text = _myLanguage.GetString("grpTIFFSettings");
                this.cmdOk.Text = _myLanguage.GetString("cmdOk");

                // These two English texts are set before the language branch as defaults. The
                // German branch overwrites them, and the English branch below does not set them
                // again, so these lines are the only source of their English text.
                this.grpJobMisc.Text = "Misc.";
                this.lblCharacterCount.Text = "Maximum path character count:";
                // Everything from here to the matching else is the German branch, and the else
                // branch holds the English texts. A control that is set in only one of the two
                // branches keeps its previous text when the other language is active.
                if (TORDARIX_Utility.Language == "Deutsch")
                {
                    this.chkRequestConfirmation.Text = "Vor dem Konvertieren immer nachfragen";
                    this.grpJobMisc.Text = "Sonstiges";
                    this.lblCharacterCount.Text = "Maximale Anzahl der Zeichen in Dateipfaden:";

                    // Each chained line gives a navigation radio button and its matching tab page
                    // the same caption, so the two always read alike.
                    this.radPaths.Text = this.tabPaths.Text = "Pfade";
                    this.radVault.Text = this.tabVault.Text = "Vault";
                    this.radJob.Text = this.tabJob.Text = "Job Einstellungen";

                    this.grpWatermarkSettings.Text = "Wasserzeichen Einstellungen";
                    this.grpGeneralSettings.Text = "Allgemeine Einstellungen";
                    this.chkFirstSheetOnlyPDF.Text = "Nur erstes Blatt konvertieren";
                    this.chkSeparateSheets.Text = "Jedes Blatt in separate Datei konvertieren";
                    this.chkCreateCAD.Text = "CAD Formate exportieren";
                    // All seven "rebuild directory structure" checkboxes, one per output format,
                    // receive one shared caption through a single chained assignment.
                    this.chkOriginalDataStructureDXF.Text = this.chkOriginalDataStructureJPEG.Text = this.chkOriginalDataStructurePDF.Text = this.chkOriginalDataStructureCAD.Text = this.chkOriginalDataStructureTIFF.Text = this.chkOriginalDataStructureDWG.Text = this.chkOriginalDataStructureDWF.Text = "Verzeichnisstruktur nachbilden";

                    this.grpPapierPrinterSettings.Text = "Papier/Drucker Einstellungen";
                    this.columnHeaderConfiguration.Text = "Druckerkonfiguration";
                    this.lblNumCopies.Text = "Anzahl der Kopien";
                    this.columnHeaderPrinterName.Text = "Druckername";
                    this.columnHeaderPrinterFormat.Text = "Drucker Papierformat";
                    this.columnHeaderSheetFormat.Text = "Zeichnung Blattformat";
                    this.columnHeaderBestFit.Text = "Anpassung";

                    this.radFilename.Text = this.tabFilenames.Text = "Dateinamen";

                    this.grpIgnoreList.Text = "Verzeichnisse bei der Suche ignorieren";
                    this.grpSearchPaths.Text = "Schnellsuche Optionen (nur Projektorientiert)";
                    this.chkFastSearchOptions.Text = "Schnellsuche aktivieren";
                    this.radAssemblyPath.Text = "Nur Pfad der Baugruppendatei";
                    this.radComponentPaths.Text = "Pfade aller verwendeten Komponenten";
                    this.radToplevel.Text = "Nur oberste Verzeichnisebene";
                    this.radRecurse.Text = "komplette Verzeichnishierarchie";
                    this.chkFileNameEqual.Text = "Name der Modelldatei entspricht dem Zeichnungsnamen";

                    this.radWatermark.Text = this.tabWatermark.Text = "Wasserzeichen";
                    this.chkWatermark.Text = "Wasserzeichen drucken";

                    // The leading and trailing spaces are part of the caption and pad the tab
                    // headers; the English branch pads its headers the same way.
                    this.tpType.Text = "    Wasserzeichen Typ    ";
                    this.tpPosition.Text = "    Position auf dem Blatt    ";
                    this.radRelative.Text = "Relative Position";
                    this.radAbsolute.Text = "Absolute Position";
                    this.grpMisc.Text = "Optionen (ohne Vorschau)";
                    this.grpFont.Text = "Schriftsatz";
                    this.lblFontSize.Text = "Größe";
                    this.lblColor.Text = "Farbe";
                    this.chkBold.Text = "Fett";
                    this.chkItalic.Text = "Kursiv";
                    this.grpText.Text = this.radPlainText.Text = "Einfacher Text";
                    this.grpBOMqty.Text = this.radBOMqty.Text = "Stücklisten Anzahl";
                    this.lblTextbefore.Text = "Vortext";
                    this.lblClosing.Text = "Nachtext";
                    // These are the editable watermark pre-text and post-text boxes, not labels.
                    // Calling this method again, for example after a language change, resets
                    // whatever the user had typed in them to the default sentence of the active
                    // language.
                    this.txtPreText.Text = "Dieses Teil wird ";
                    this.txtPostText.Text = " mal in der Baugruppe verwendet";
                    this.lblExample.Text = "Beispiel";
                    // The example is a fixed string that matches pre-text + 5 + post-text: "Dieses
                    // Teil wird " + "5" + " mal in der Baugruppe verwendet". It is not computed
                    // from the two text boxes.
                    this.txtExample.Text = "Dieses Teil wird 5 mal in der Baugruppe verwendet";
                    this.lblMargin.Text = "Rand";

                    this.grpExecution.Text = "Ausführung";
                    this.grpJobFinish.Text = "Abschluß";
                    this.chkJobViewerAfterError.Text = "Job Viewer automatisch anzeigen bei Job Status 'Fehlerhaft'";
                    this.chkJobViewerAfterSuccess.Text = "Job Viewer automatisch anzeigen bei Job Status 'Erfolgreich'";
                    this.chkJobViewerAfterWarning.Text = "Job Viewer automatisch anzeigen bei Job Status 'Warnung'";
                    this.lblTargetFolder.Text = "Zielordner:";
                    this.chkJobSubFolder.Text = "Für jeden Job einen Ordner im Zielverzeichnis erstellen";
                    this.chkUpdateCommand.Text = "Bei jeder Zeichnung den 'Aktualsieren' Befehl (Inventor) ausführen";

                    this.grpServer.Text = "Server";
                    this.chkAutoStartLocal.Text = "Lokalen Server automatisch starten";
                    this.chkAutoShutdown.Text = "Automatisch beenden nach Job";
                    this.chkAutoRestart.Text = "Inventor neu starten nach jeweils";
                    this.lblRestartText.Text = "Zeichnungen";

                    this.grpOtheroptions.Text = "verschiedene Optionen";
                    this.chkReadExtraInfo.Text = "Eigenschaften aus Zeichnungen auslesen und anzeigen";
                    this.chkDWG.Text = "auch nach Inventor DWG Zeichnungen suchen";

                    this.chkAutoStartServer.Text = "Job Server automatisch Starten bei Inventor Start";
                    this.chkAutoShutdownServer.Text = "Job Server automatisch Beenden bei Schließen von Inventor";

                    this.grpOutputfiles_CAD.Text = "Konvertierte Dateien";
                    this.radAllReferences_CAD.Text = "Alle Modelldatei Referenzen der Zeichnung";
                    this.radFirstReference_CAD.Text = "Nur die erste Modelldatei Referenz der Zeichnung";

                    this.lblTextJustification.Text = "Text Ausrichtung";

                    this.chkOrderBySheetsize.Text = "Dateien nach Blattgrößen sortieren (betrifft nur Jobs mit Druck)";
                    this.chkOrderAlphabetic.Text = "Dateien alphabetisch nach Dateiname sortieren (betrifft nur Jobs mit Druck)";

                    this.grpOptionsDWF.Text = "DWF Export Optionen";
                    this.radOnlyDrawingsDWF.Text = "Nur Zeichnungsblätter";
                    this.radDrawingsAndModelsDWF.Text = "Zeichnungen und 3D Modelle";
                    this.radOnlyModelsDWF.Text = "Nur 3D Modelle";
                }
                else
                {
                    // English branch. It does not touch grpJobMisc or lblCharacterCount, which
                    // keep the defaults set above, and it does not write txtExample.
                    this.chkRequestConfirmation.Text = "Request confirmation before converting";

                    this.radPaths.Text = this.tabPaths.Text = "Paths";
                    this.radVault.Text = this.tabVault.Text = "Vault";
                    this.radJob.Text = this.tabJob.Text = "Job Settings";

                    this.grpWatermarkSettings.Text = "Watermark Settings";
                    this.grpGeneralSettings.Text = "General Settings";
                    this.chkFirstSheetOnlyPDF.Text = "Convert First Sheet Only";
                    this.chkSeparateSheets.Text = "Convert each sheet to a separate file";
                    this.chkCreateCAD.Text = "Export CAD Formats";
                    this.chkOriginalDataStructureDXF.Text = this.chkOriginalDataStructureJPEG.Text = this.chkOriginalDataStructurePDF.Text = this.chkOriginalDataStructureCAD.Text = this.chkOriginalDataStructureTIFF.Text = this.chkOriginalDataStructureDWG.Text = this.chkOriginalDataStructureDWF.Text = "Rebuild directory structure";

                    this.grpPapierPrinterSettings.Text = "Paper/Sheet Settings";
                    this.columnHeaderConfiguration.Text = "Printer Configurations";
                    this.lblNumCopies.Text = "Number of Copies";
                    this.columnHeaderPrinterName.Text = "Printer Name";
                    this.columnHeaderPrinterFormat.Text = "Printer Sheet Format";
                    this.columnHeaderSheetFormat.Text = "Drawing Sheet Format";
                    this.columnHeaderBestFit.Text = "Scaling";

                    this.radFilename.Text = this.tabFilenames.Text = "Filenames";

                    this.grpIgnoreList.Text = "Omit the following folders/paths";
                    this.grpSearchPaths.Text = "Quick search options (only used in project oriented search)";
                    this.chkFastSearchOptions.Text = "Activate quick search";
                    this.radAssemblyPath.Text = "only Assembly File location";
                    this.radComponentPaths.Text = "all component locations";
                    this.radToplevel.Text = "only top level folders";
                    this.radRecurse.Text = "entire file hierarchy below top level";
                    this.chkFileNameEqual.Text = "Model name equals Drawing name";

                    this.radWatermark.Text = this.tabWatermark.Text = "Watermark";
                    this.chkWatermark.Text = "add watermark to sheets";

                    this.tpType.Text = "    watermark type    ";
                    this.tpPosition.Text = "    position on sheet    ";
                    this.radRelative.Text = "relative position";
                    this.radAbsolute.Text = "absolute position";
                    this.grpMisc.Text = "Options (no Peview)";
                    this.grpFont.Text = "Font";
                    this.lblFontSize.Text = "Size";
                    this.lblColor.Text = "Color";
                    this.chkBold.Text = "Bold";
                    this.chkItalic.Text = "Italic";
                    this.grpText.Text = this.radPlainText.Text = "plain text";
                    this.grpBOMqty.Text = this.radBOMqty.Text = "BOM quantity";
                    this.lblTextbefore.Text = "leading text";
                    this.lblClosing.Text = "closing text";
                    // Default English watermark sentence parts; with a BOM quantity of 5 they read
                    // "This part is used 5 times in the Assembly".
                    this.txtPreText.Text = "This part is used ";
                    this.txtPostText.Text = " times in the Assembly";
                    this.lblExample.Text = "example";
                    // The nine position radio buttons get their captions in this branch only; the
                    // German branch above does not assign them.
                    this.radTopLeft.Text = "top left";
                    this.radTop.Text = "top";
                    this.radTopRight.Text = "top right";
                    this.radLeft.Text = "left";
                    this.radCenter.Text = "center";
                    this.radRight.Text = "right";
                    this.radBottomLeft.Text = "bottom left";
                    this.radBottom.Text = "bottom";
                    this.radBottomRight.Text = "bottom right";
                    this.lblMargin.Text = "margin";

                    this.grpExecution.Text = "Execution";
                    this.grpJobFinish.Text = "Job Finish";
                    this.chkJobViewerAfterError.Text = "Automatically open the Job Viewer for Job Status 'Error'";
                    this.chkJobViewerAfterSuccess.Text = "Automatically open the Job Viewer for Job Status 'Success'";
                    this.chkJobViewerAfterWarning.Text = "Automatically open the Job Viewer for Job Status 'Warning'";
                    this.lblTargetFolder.Text = "Target Folder:";
                    this.chkJobSubFolder.Text = "Create a subfolder in the target folder for each job";
                    this.chkUpdateCommand.Text = "Execute the 'Update' command (Inventor) for each drawing";

                    this.grpServer.Text = "Server";
                    this.chkAutoStartLocal.Text = "Automatically start the local job server";
                    this.chkAutoShutdown.Text = "Automatically shut down the job server after the job";
                    this.chkAutoRestart.Text = "Restart Inventor after";
                    this.lblRestartText.Text = "drawings";

                    this.grpOtheroptions.Text = "misc options";
                    this.chkReadExtraInfo.Text = "read and display properties from drawing files";
                    this.chkDWG.Text = "also search for Inventor DWG files";

                    this.chkAutoStartServer.Text = "start Job Server automatically when Inventor starts";
                    this.chkAutoShutdownServer.Text = "shut down Job Server automatically when Inventor is closed";

                    this.grpOutputfiles_CAD.Text = "File Output";
                    this.radAllReferences_CAD.Text = "All model files referenced by the drawing";
                    this.radFirstReference_CAD.Text = "Only the first model file referenced by the drawing";

                    this.lblTextJustification.Text = "Text Justification";

                    this.chkOrderBySheetsize.Text = "Sort drawings by sheet size (only applies to jobs with printing)";
                    this.chkOrderAlphabetic.Text = "Sort files alphabetically by file name (only applies to jobs with printing)";

                    this.grpOptionsDWF.Text = "DWF Export Options";
                    this.radOnlyDrawingsDWF.Text = "Only Drawing Sheets";
                    this.radDrawingsAndModelsDWF.Text = "Drawings and 3D Models";
                    this.radOnlyModelsDWF.Text = "Only 3D Models";
                }

                // From here on the texts apply to both languages again, either by key lookup or by
                // inline checks of the language value.
                this.cmdCancel.Text = _myLanguage.GetString("cmdCancel");
                this.chkActiveSheetOnlyPDF.Text = _myLanguage.GetString("chkActiveSheetOnlyPDF");
                // Each inline comparison repeats the same "Deutsch" test as the branches above, so
                // a value that is not exactly "Deutsch" gives the English tab captions here too.
                this.radGeneral.Text = this.tabGeneral.Text = (TORDARIX_Utility.Language == "Deutsch") ? "Allgemein" : "General";
                this.radAutoConvert.Text = this.tabAutoConvert.Text = (TORDARIX_Utility.Language == "Deutsch") ? "Konverter" : "Converter";
                this.radPrinter.Text = this.tabPrinter.Text = (TORDARIX_Utility.Language == "Deutsch") ? "Drucker" : "Printer";
                this.radSearch.Text = this.tabSearchOptions.Text = (TORDARIX_Utility.Language == "Deutsch") ? "Such Optionen" : "Search options";
                this.chkAllColorBlack.Text = _myLanguage.GetString("chkAllColorBlack");
                this.chkRemoveLineWeight.Text = _myLanguage.GetString("chkRemoveLineWeight");

                // Only the PDF controls get text in this branch; the lines after it copy the PDF
                // texts to the other formats, so this block has to run before those copies.
                if (TORDARIX_Utility.Language == "Deutsch")
                {
                    this.radDefaultSavePathPDF.Text = "Job Zielordner";
                    this.radStandardDXF.Text = "Inventor Konfiguration verwenden";
                    // The DWG option reuses the DXF caption, which must therefore be assigned
                    // first.
                    this.radStandardDWG.Text = this.radStandardDXF.Text;

                    this.grpSavePathPDF.Text = "Speicherpfad";
                    this.grpFormats_CAD.Text = "Formate";
                }
                else
                {
                    this.radDefaultSavePathPDF.Text = "Job Target directory";
                    this.radStandardDXF.Text = "Use Inventor configuration";
                    this.radStandardDWG.Text = this.radStandardDXF.Text;

                    this.grpSavePathPDF.Text = "Save path";
                    this.grpFormats_CAD.Text = "Formats";
                }
                // Every format's save-path group copies the PDF group caption, so a change in
                // wording needs to be made only in the branch above.
                this.grpSavePathTIFF.Text = this.grpSavePathPDF.Text;
                this.grpSavePathDXF.Text = this.grpSavePathPDF.Text;
                this.grpSavePathDWG.Text = this.grpSavePathPDF.Text;
                this.grpSavePathDWF.Text = this.grpSavePathPDF.Text;
                this.grpSavePathJPEG.Text = this.grpSavePathPDF.Text;
                this.grpSavePathCAD.Text = this.grpSavePathPDF.Text;

                // The default save-path option of each of the other six formats repeats the PDF
                // text.
                this.radDefaultSavePathTIFF.Text = this.radDefaultSavePathPDF.Text;
                this.radDefaultSavePathDXF.Text = this.radDefaultSavePathPDF.Text;
                this.radDefaultSavePathDWG.Text = this.radDefaultSavePathPDF.Text;
                this.radDefaultSavePathDWF.Text = this.radDefaultSavePathPDF.Text;
                this.radDefaultSavePathCAD.Text = this.radDefaultSavePathPDF.Text;
                this.radDefaultSavePathJPEG.Text = this.radDefaultSavePathPDF.Text;

                // The custom save-path caption is looked up once by key and then copied to the six
                // other formats.
                this.radCustomSavePathPDF.Text = _myLanguage.GetString("radCustomSavePath");
                this.radCustomSavePathTIFF.Text = this.radCustomSavePathPDF.Text;
                this.radCustomSavePathDWG.Text = this.radCustomSavePathPDF.Text;
                this.radCustomSavePathDXF.Text = this.radCustomSavePathPDF.Text;
                this.radCustomSavePathCAD.Text = this.radCustomSavePathPDF.Text;
                this.radCustomSavePathDWF.Text = this.radCustomSavePathPDF.Text;
                this.radCustomSavePathJPEG.Text = this.radCustomSavePathPDF.Text;

                // The same pattern for the "drawing location" option: one lookup, then six copies.
                this.radDrawingSavePathPDF.Text = _myLanguage.GetString("radDrawingSavePath");
                this.radDrawingSavePathTIFF.Text = this.radDrawingSavePathPDF.Text;
                this.radDrawingSavePathDWG.Text = this.radDrawingSavePathPDF.Text;
                this.radDrawingSavePathDXF.Text = this.radDrawingSavePathPDF.Text;
                this.radDrawingSavePathDWF.Text = this.radDrawingSavePathPDF.Text;
                this.radDrawingSavePathCAD.Text = this.radDrawingSavePathPDF.Text;
                this.radDrawingSavePathJPEG.Text = this.radDrawingSavePathPDF.Text;

                // These four subfolder captions have their own keys, while the CAD, JPEG and DWF
                // subfolder captions just below are hard-coded per language.
                this.chkUsePDFSubFolder.Text = _myLanguage.GetString("chkUsePDFSubFolder");
                this.chkUseTIFFSubFolder.Text = _myLanguage.GetString("chkUseTIFFSubFolder");
                this.chkUseDWGSubFolder.Text = _myLanguage.GetString("chkUseDWGSubFolder");
                this.chkUseDXFSubFolder.Text = _myLanguage.GetString("chkUseDXFSubFolder");

                if (TORDARIX_Utility.Language == "Deutsch")
                {
                    this.chkUseSubFolderCAD.Text = "Unterordner erstellen";
                    this.chkUseJPEGSubFolder.Text = "Unterordner 'JPEG' erstellen";
                    this.chkUseDWFSubFolder.Text = "Unterordner 'DWF' erstellen";
                }
                else
                {
                    this.chkUseSubFolderCAD.Text = "create subfolder";
                    this.chkUseJPEGSubFolder.Text = "create 'JPEG' subfolder";
                    this.chkUseDWFSubFolder.Text = "create 'DWF' subfolder";
                }

                // The DWG group caption is looked up and the DXF group reuses it.
                this.grgIniSettingDWG.Text = _myLanguage.GetString("grgIniSetting");
                this.grgIniSettingDXF.Text = this.grgIniSettingDWG.Text;

                // The DXF custom option reuses the DWG text, so this order of the two lines is
                // required.
                this.radCustomDWG.Text = _myLanguage.GetString("radCustom");
                this.radCustomDXF.Text = this.radCustomDWG.Text;

                // The Vault group caption comes from a key, while the captions in the following
                // branch are hard-coded per language.
                this.grpVaultSettings.Text = _myLanguage.GetString("grpVaultSettings");
                if (TORDARIX_Utility.Language == "Deutsch")
                {
                    this.grpJPEGSettings.Text = "JPEG-Konverter Einstellungen";
                    this.chkCheckIn.Text = "konvertierte Dateiformate ins Vault hochladen/einchecken ";
                    this.chkDeleteTemporaryFiles.Text = "temporär heruntergeladene Modelldateien nach dem Job löschen";
                    this.grpVaultTempDownload.Text = "Temporäres Downloadziel";
                    this.radVaultDownload_Exchange.Text = "Job Unterordner im Plot Exchange Ordner";
                    this.radVaultDownload_Project.Text = "Job Unterordner im Arbeitsbereich des aktiven Inventor Projekts";
                    this.grpLicencePath.Text = "Lizenzdatei";
                    this.grpServerExchange.Text = "Server Exchange Ordner";
                    this.grpPrintSettings.Text = "Direktdruck";
                }
                else
                {
                    this.grpJPEGSettings.Text = "JPEG-Converter settings";
                    this.chkCheckIn.Text = "upload/check in converted file formats into vault";
                    this.chkDeleteTemporaryFiles.Text = "delete temporary dowloaded model files after Plot Jobs";
                    this.grpVaultTempDownload.Text = "Temporary Download Location";
                    this.radVaultDownload_Exchange.Text = "Job subfolder in the Plot Exchange directory";
                    this.radVaultDownload_Project.Text = "Job subfolder in the Workspace of the active Inventor Project";
                    this.grpLicencePath.Text = "Licence File";
                    this.grpServerExchange.Text = "Server Exchange Folder";
                    this.grpPrintSettings.Text = "Direct print";
                }

                // The checkbox name and its lookup key differ; the key "chkPlotOnlyCheckedInFiles"
                // is the one to use when editing the language texts.
                this.chkNoCheckedOutFiles.Text = _myLanguage.GetString("chkPlotOnlyCheckedInFiles");
                this.chkTimeStamp.Text = _myLanguage.GetString("chkTimeStamp");

                this.grpNaming.Text = _myLanguage.GetString("grpNaming");

                this.grpOverwriteSettings.Text = _myLanguage.GetString("grpOverwriteSettings");
                this.radOverwrite.Text = _myLanguage.GetString("radOverwrite");
                this.radApplySuffix.Text = _myLanguage.GetString("radApplySuffix");
                this.radRenameOld.Text = _myLanguage.GetString("radRenameOld");

                // A chained assignment gives the two file-name labels one shared text; the number
                // and example labels below follow the same pattern.
                this.lblFileName2.Text = this.lblFileName.Text = _myLanguage.GetString("lblFileName");
                this.lblNumber2.Text = this.lblNumber.Text = _myLanguage.GetString("lblNumber");
                this.lblBsp2.Text = this.lblBsp.Text = _myLanguage.GetString("lblBsp");

                this.grpNameGenerator.Text = _myLanguage.GetString("grpNameGenerator");
                this.cmdDefineFileName.Text = _myLanguage.GetString("cmdDefineFileName");

                // Besides control captions, the method also refreshes the field msgInvalidChar, so
                // a message shown later appears in the language that was active at the last call.
                msgInvalidChar = _myLanguage.GetString("msgInvalidChar");
            }

            catch { }

        }

        #endregion

        #region check and create folders

        /// <summary>
        /// Returns true only if FolderPath exists and a probe file can be created and deleted there
        /// without an exception. A missing folder, or a failure in File.Create, Close, Exists or
        /// Delete, gives false.
        /// </summary>
        private bool readAndWritePermissionInFolder(string FolderPath)
        {
            bool blnPermission = false;
            if (Directory.Exists(FolderPath))
            {
                try
                {
                    // The probe file has a fixed name directly in the folder; its path is built by
                    // appending a backslash and the file name to FolderPath.
                    FileStream fs = File.Create(FolderPath + "\\TestRightsFile.txt");
                    // The stream is closed before the delete, because an open FileStream holds the
                    // file and File.Delete would fail on it.
                    fs.Close();
                    if (File.Exists(FolderPath + "\\TestRightsFile.txt")) File.Delete(FolderPath + "\\TestRightsFile.txt");
                    // Reached only when every step above ran without an exception.
                    blnPermission = true;
                }
                catch { blnPermission = false; }
            }
            else
            {
                // A missing folder is reported as having no permission, so callers cannot tell the
                // two cases apart.
                blnPermission = false;
            }
            return blnPermission;
        }

        #endregion

        #region file formats

        /// <summary>
        /// Keeps the three sheet options mutually exclusive: checking one clears the other two.
        /// Unchecking a box changes nothing, so all three may end up cleared. For example, checking
        /// chkSeparateSheets while chkFirstSheetOnlyPDF is checked clears chkFirstSheetOnlyPDF and
        /// chkActiveSheetOnlyPDF.
        /// </summary>
        private void chkOnlyOneSheet_CheckedChanged(object sender, System.EventArgs e)
        {
            // The sender is compared by reference to find which checkbox raised the event; a
            // sender that matches none of the three is ignored.
            if (sender == this.chkActiveSheetOnlyPDF)
            {
                if (this.chkActiveSheetOnlyPDF.Checked)
                {
                    // Clearing a box can raise that box's own CheckedChanged; such a nested call
                    // finds Checked false and does nothing, so the clearing does not cascade.
                    this.chkFirstSheetOnlyPDF.Checked = false;
                    this.chkSeparateSheets.Checked = false;
                }
            }
            else if (sender == this.chkFirstSheetOnlyPDF)
            {
                if (this.chkFirstSheetOnlyPDF.Checked)
                {
                    this.chkActiveSheetOnlyPDF.Checked = false;
                    this.chkSeparateSheets.Checked = false;
                }
            }
            else if (sender == this.chkSeparateSheets)
            {
                if (this.chkSeparateSheets.Checked)
                {
                    this.chkFirstSheetOnlyPDF.Checked = false;
                    this.chkActiveSheetOnlyPDF.Checked = false;
                }
            }
        }

        #endregion

        #region JPEG


        /// <summary>
        /// Enables the JPEG controls that belong to the selected save-path option. For example,
        /// with radCustomSavePathJPEG checked, the browse button and text box are enabled while the
        /// directory-structure and subfolder checkboxes are disabled. Each control tracks exactly
        /// one radio button's Checked state.
        /// </summary>
        private void radJPEG_CheckedChanged(object sender, System.EventArgs e)
        {
            this.chkOriginalDataStructureJPEG.Enabled = this.radDefaultSavePathJPEG.Checked;
            this.chkUseJPEGSubFolder.Enabled = this.radDrawingSavePathJPEG.Checked;
            this.cmdCustomSavePathJPEG.Enabled = this.radCustomSavePathJPEG.Checked;
            this.txtCustomSavePathJPEG.Enabled = this.radCustomSavePathJPEG.Checked;
        }

        /// <summary>
        /// Lets the user pick a JPEG target folder and accepts it only if a probe file can be
        /// written there.
        /// </summary>
        private void cmdCustomSavePathJPEG_Click(object sender, System.EventArgs e)
        {
            // The dialog opens at the current path only when that folder still exists; otherwise
            // it keeps its previous SelectedPath.
            if (Directory.Exists(this.txtCustomSavePathJPEG.Text)) this.fbdFolderSelection.SelectedPath = this.txtCustomSavePathJPEG.Text;
            // Cancelling the dialog leaves the text box unchanged.
            if (this.fbdFolderSelection.ShowDialog() == DialogResult.OK)
            {
                if (this.readAndWritePermissionInFolder(this.fbdFolderSelection.SelectedPath))
                {
                    this.txtCustomSavePathJPEG.Text = this.fbdFolderSelection.SelectedPath;
                }
                else
                {
                    // A folder that fails the write check is rejected: the user gets the localized
                    // message and the text box is emptied instead of keeping its old path.
                    MessageBox.Show(_myLanguage.GetString("MsgNoPermission"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    this.txtCustomSavePathJPEG.Text = "";
                }              
            }
        }

        #endregion

        #region configuration files

        /// <summary>
        /// Imports a printer configuration file and makes it the current one, replacing the
        /// previous _printerConfigs.
        /// </summary>
        private void cmdOpenConfigurationFile_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            //open and import new printer configuration
            openFileDialog.Title = (TORDARIX_Utility.Language == "Deutsch") ? "Konfiguration laden…" : "\tLoad configuration…";
            openFileDialog.Filter = (TORDARIX_Utility.Language == "Deutsch") ? "XML-Konfiguration (*.xml)|*.xml" : "XML-Configuration (*.xml)|*.xml";

            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The file's contents replace _printerConfigs directly.
                _printerConfigs = TORDARIX_Utility.readXML<RalmeNo.FX64Printer>(openFileDialog.FileName);
                // The printer names are checked and corrected first, so both the backup written
                // next and the refreshed lists show the corrected names.
                this.ValidateConfiguration(ref _printerConfigs);
                // The backup is written after validation and before the display is refreshed.
                this.BackUpConfigFile();
                this.RefreshForm();
            }
        }


        /// <summary>
        /// Checks every printer name used in the configurations against the printers installed on
        /// this machine. For each distinct name that is not installed, it asks the user for a
        /// replacement and, on OK, renames every entry with that name in place. On cancel the name
        /// stays as it was.
        /// </summary>
        private void ValidateConfiguration(ref RalmeNo.FX64Printer _configurations)
        {
            List<string> lstPrinterNames = new List<string>();
            // First pass: collects each printer name once, so the user is asked about a missing
            // printer only once no matter how many configurations use it.
            foreach (RalmeNo.FX64PrinterConfiguration config in _configurations.Configurations.PrinterConfigurations)
            {
                foreach (RalmeNo.Printer printer in config.Printers)
                {
                    if (!lstPrinterNames.Contains(printer.PrinterName)) lstPrinterNames.Add(printer.PrinterName);
                }
            }

            // Copies the installed printer names into a list, which is used both for the lookup
            // and as the choice list in the dialog.
            List<string> lstInstalledPrinters = new List<string>();
            for (int tt = 0; tt < System.Drawing.Printing.PrinterSettings.InstalledPrinters.Count; tt++)
            {
                lstInstalledPrinters.Add(System.Drawing.Printing.PrinterSettings.InstalledPrinters[tt]);
            }

            foreach (string printerName in lstPrinterNames)
            {
                bool printerAvailable = false;
                foreach (string installedPrinter in lstInstalledPrinters)
                {
                    // An ordinal, case-sensitive comparison, so a name differing only in letter
                    // case counts as not installed.
                    if (printerName == installedPrinter)
                    {
                        printerAvailable = true;
                        break;
                    }
                }

                if (!printerAvailable)
                {
                    //printer is not installed, let the user pick an installed printer instead
                    frmImportPrinterConfig import = new frmImportPrinterConfig(lstInstalledPrinters, TORDARIX_Utility.Language, printerName);
                    if (import.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                    {
                        //rename printer name in configurations

                        foreach (RalmeNo.FX64PrinterConfiguration config in _configurations.Configurations.PrinterConfigurations)
                        {
                            foreach (RalmeNo.Printer printer in config.Printers)
                            {
                                if (printer.PrinterName == printerName)
                                {
                                    printer.PrinterName = import.SelectedName;
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Writes the current _printerConfigs to PlotConfigBackup.xml in a PlotConfigBackup folder
        /// beside the executing assembly. The path is the same on every call, so each backup
        /// targets the same file.
        /// </summary>
        private void BackUpConfigFile()
        {
            string m_BackUpFolder = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "PlotConfigBackup");
            // Creates the backup folder when it is missing, because the write below needs the
            // folder to exist.
            if (!Directory.Exists(m_BackUpFolder)) Directory.CreateDirectory(m_BackUpFolder);

            TORDARIX_Utility.writeXML<RalmeNo.FX64Printer>(this._printerConfigs, Path.Combine(m_BackUpFolder, "PlotConfigBackup.xml"));
        }

        /// <summary>
        /// Rebuilds the configuration list from _printerConfigs and enables or disables the printer
        /// controls to match. Both list views are cleared first, and lvwPrinters is left empty
        /// here.
        /// </summary>
        private void RefreshForm()
        {
            this.lvwConfigurations.Items.Clear();
            this.lvwPrinters.Items.Clear();

            bool blnControlsEnable = false;

            // A null object, a null Configurations or an empty PrinterConfigurations list all
            // count as "nothing loaded" and disable the printer list and its edit, delete and add
            // buttons.
            if (this._printerConfigs == null || this._printerConfigs.Configurations == null || this._printerConfigs.Configurations.PrinterConfigurations.Count == 0)
            {
                blnControlsEnable = false;
            }
            else
            {
                blnControlsEnable = true;
            }
            // Chained assignment: all four printer controls share one Enabled value.
            // lvwConfigurations itself is not disabled.
            this.lvwPrinters.Enabled = this.cmdEditPrinter.Enabled = this.cmdDeletePrinter.Enabled = this.cmdAddPrinter.Enabled = blnControlsEnable;

            if (blnControlsEnable)
            {
                foreach (RalmeNo.FX64PrinterConfiguration config in this._printerConfigs.Configurations.PrinterConfigurations)
                {
                    // Each item shows the configuration name and keeps the configuration object in
                    // its Tag, so selection handlers can reach the object from the item.
                    this.lvwConfigurations.Items.Add(config.ConfigurationName);
                    this.lvwConfigurations.Items[this.lvwConfigurations.Items.Count - 1].Tag = config;

                    // Items are addressed as the last one added (Count - 1). An active
                    // configuration gets image index 1 and is selected; any other gets image index
                    // 2.
                    if (config.ActiveConfiguration)
                    {
                        this.lvwConfigurations.Items[this.lvwConfigurations.Items.Count - 1].ImageIndex = 1;
                        this.lvwConfigurations.Items[this.lvwConfigurations.Items.Count - 1].Selected = true;
                    }
                    else
                    {
                        this.lvwConfigurations.Items[this.lvwConfigurations.Items.Count - 1].ImageIndex = 2;
                    }
                }
            }

            // When exactly one configuration is listed, it is selected even if it is not marked
            // active.
            if (this.lvwConfigurations.Items.Count == 1) this.lvwConfigurations.Items[0].Selected = true;
        }

        /// <summary>
        /// Saves the current _printerConfigs to a file the user picks, with a default file name in
        /// the active language.
        /// </summary>
        private void cmdSave_Click(object sender, System.EventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            // Asks for confirmation before replacing an existing file.
            saveFileDialog.OverwritePrompt = true;
            if (TORDARIX_Utility.Language == "Deutsch")
            {
                saveFileDialog.FileName = "Neue Drucker Konfiguration.xml";
                saveFileDialog.Title = "Konfiguration speichern unter…";
                saveFileDialog.Filter = "XML-Konfiguration (*.xml)|*.xml";
            }
            else
            {
                saveFileDialog.FileName = "New printer configuration.xml";
                saveFileDialog.Title = "Save configuration as…";
                saveFileDialog.Filter = "XML-Configuration (*.xml)|*.xml";
            }

            // Cancelling the dialog writes nothing.
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                TORDARIX_Utility.writeXML<RalmeNo.FX64Printer>(this._printerConfigs, saveFileDialog.FileName);
            }
        }

        #endregion

    }
}
