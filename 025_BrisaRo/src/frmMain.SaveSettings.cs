/*
 * Copies the state of the settings form's controls into the shared `_autoConverterSettings`
 * object, one section at a time: general options, then PDF, TIFF, JPEG, DWG, DXF, DWF and CAD
 * output, then printing, server and Vault options, search, watermark and the rest. For each format
 * whose custom save path is chosen, the path is checked with `IsValidPath`. A failed check returns
 * early, so sections already copied stay changed in memory, later ones are not, and nothing is
 * written to disk. A few server, licence and Vault keys go to the separate config file at
 * `FX64_Utility.CfgPath`. Only after every check passes is the settings object serialized to XML
 * at `_configFilePath`, and the last open tab stored in the application settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Inventor;
using Path = System.IO.Path;
using System.IO;
using RalmeNo;
using System.Linq;
using BrisaRo.Properties;
using FX64_Serialization = RalmeNo.FX64Serialization;

namespace BrisaRo
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Returns false when a custom save path fails validation or any other exception occurs; a
        /// message has then been shown.
        /// </summary>
        private bool SaveSettings()
        {
            // A format string whose {0} receives the format name ("PDF", "TIFF", "JPEG", "DWG",
            // "DXF", "DWF" or "CAD") in the matching path check below.
            string NOT_SELECTED_SAVE_PATH_ERROR_TEXT = "Error in {0} Settings. The Option 'Custom Save Path' is selected, but the specified path is empty or invalid. Specify a valid custom path or pick one of the other options!";
            // The German text replaces the English one only when the language value is exactly
            // "Deutsch"; any other value keeps English.
            if (FX64_Utility.Language == "Deutsch")
            {
                NOT_SELECTED_SAVE_PATH_ERROR_TEXT = "Fehler in {0} Einstellungen. Die Option 'Benutzerdefinierter Speicherordner' ist ausgewählt aber der angegebene Pfad ist leer oder ungültig. Geben Sie einen gültigen Pfad als Speicherordner an oder wählen Sie eine der anderen Optionen!";
            }
            // Exceptions not handled by the inner try blocks land in the outer catch, which shows
            // the message and returns false. Values already assigned to `_autoConverterSettings`
            // before the throw are kept in memory.
            try
            {
                // general settings
                _autoConverterSettings.CreateOnClose = chkAutoCreate.Checked;
                _autoConverterSettings.RequestCreateOnCloseConfirmation = chkRequestConfirmation.Checked;
                _autoConverterSettings.PrintTimeStamp = chkTimeStamp.Checked;
                _autoConverterSettings.OrderDrawingsBySheetsize = chkOrderBySheetsize.Checked;
                _autoConverterSettings.OrderDrawingsAlphabetically = chkOrderAlphabetic.Checked;
                // The radio buttons are tested in order: Suffix if its button is checked, else
                // RenameOldVersion, and Overwrite in every other case.
                FX64NamingRulesEnum s;
                if (radApplySuffix.Checked)
                    s = FX64NamingRulesEnum.Suffix;
                else if (radRenameOld.Checked)
                    s = FX64NamingRulesEnum.RenameOldVersion;
                else
                    s = FX64NamingRulesEnum.Overwrite;
                // All four suffix text boxes are passed whichever rule was picked, so the texts of
                // the unused rule are stored as well.
                _autoConverterSettings.NamingRule = new FX64NamingRule(s, txtSuffixBeforeNumber.Text, txtSuffixAfterNumber.Text, txtSuffixBeforeNumber_Rename.Text, txtSuffixAfterNumber_Rename.Text);
                // The schema comes from the form field `_namingSchema`, not from a control on this
                // page.
                _autoConverterSettings.FileNameSchema = _namingSchema;

                // pdf
                _autoConverterSettings.PdfSettings.Activated = chkCreatePDF.Checked;
                _autoConverterSettings.PdfSettings.AllColorBlack = chkAllColorBlack.Checked;
                _autoConverterSettings.PdfSettings.RemoveLineWeight = chkRemoveLineWeight.Checked;
                // BestFit, FontEmbedding and UseInventorPDF are fixed here and do not follow any
                // control.
                _autoConverterSettings.PdfSettings.BestFit = true;
                _autoConverterSettings.PdfSettings.FontEmbedding = false;
                _autoConverterSettings.PdfSettings.ConvertActiveSheetOnly = chkActiveSheetOnlyPDF.Checked;
                _autoConverterSettings.PdfSettings.ConvertFirstSheetOnly = chkFirstSheetOnlyPDF.Checked;
                _autoConverterSettings.PdfSettings.ConvertSheetsSeparately = chkSeparateSheets.Checked;
                _autoConverterSettings.PdfSettings.UseInventorPDF = true;
                // Convert.ToInt32 throws on non-numeric text. The outer catch shows the error and
                // the method returns false without writing the file.
                _autoConverterSettings.PdfSettings.InventorPDF_VectorResolution = Convert.ToInt32(cmbPDFResolution_Inventor.Text);
                // Three save location choices: default path, drawing path, or a custom path typed
                // into the text box.
                _autoConverterSettings.PdfSettings.UseDefaultSavePath = radDefaultSavePathPDF.Checked;
                _autoConverterSettings.PdfSettings.CustomSavePath = txtCustomSavePathPDF.Text;
                _autoConverterSettings.PdfSettings.SaveInDrawingPath = radDrawingSavePathPDF.Checked;
                // A custom path is required only when neither the drawing path nor the default
                // path radio is checked. Example: both unchecked and the box holds "C:\Out", which
                // passes. A relative "Out" fails because its full path differs. Both operands of
                // the single `&` are plain bools, so it gives the same result as `&&`.
                if (!_autoConverterSettings.PdfSettings.SaveInDrawingPath & !_autoConverterSettings.PdfSettings.UseDefaultSavePath && (_autoConverterSettings.PdfSettings.CustomSavePath == "" || !IsValidPath(_autoConverterSettings.PdfSettings.CustomSavePath)))
                {
                    // Checks the PDF radio and focuses the custom path box before the message, so
                    // the user is taken to the field that failed the check.
                    radPDF.Checked = true;
                    txtCustomSavePathPDF.Focus();
                    MessageBox.Show(string.Format(NOT_SELECTED_SAVE_PATH_ERROR_TEXT, "PDF"), "PDF Settings", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Returning here skips every later section and the XML write, so the file on
                    // disk keeps its old contents.
                    return false;
                }
                // For PDF the subfolder and structure flags are set after the check, while TIFF,
                // JPEG and the others set them before. In every case a failed check leaves the
                // file unsaved.
                _autoConverterSettings.PdfSettings.CreatePDFSubFolder = chkUsePDFSubFolder.Checked;
                _autoConverterSettings.PdfSettings.RebuildDirectoryStructure = chkOriginalDataStructurePDF.Checked;

                // tiff
                _autoConverterSettings.TiffSettings.Activated = chkCreateTIFF.Checked;
                // IsPSCJob is true when the executing assembly's full name contains "PSC". The
                // comparison is case-sensitive.
                if (Assembly.GetExecutingAssembly().FullName.Contains("PSC"))
                    _autoConverterSettings.TiffSettings.IsPSCJob = true;
                else
                    _autoConverterSettings.TiffSettings.IsPSCJob = false;
                // Holds the TIFF resolution in dpi. Text that does not parse as a number falls
                // back to 150. Example: "300" gives 300.0, while "abc" or an empty box gives 150.
                // Parsing uses the current culture, so the decimal separator depends on the
                // system.
                double inventorPdfResolution_PDF = 0;
                try
                {
                    if (!double.TryParse(cmbTIFFResolution_Inventor.Text.ToString(), out inventorPdfResolution_PDF))
                    {
                        inventorPdfResolution_PDF = 150;
                    }
                }
                catch
                {
                    inventorPdfResolution_PDF = 150;
                }
                _autoConverterSettings.TiffSettings.Tiff_Dpi = inventorPdfResolution_PDF;
                _autoConverterSettings.TiffSettings.UseDefaultSavePath = radDefaultSavePathTIFF.Checked;
                _autoConverterSettings.TiffSettings.CustomSavePath = txtCustomSavePathTIFF.Text;
                _autoConverterSettings.TiffSettings.SaveInDrawingPath = radDrawingSavePathTIFF.Checked;
                _autoConverterSettings.TiffSettings.CreateTIFFSubFolder = chkUseTIFFSubFolder.Checked;
                _autoConverterSettings.TiffSettings.RebuildDirectoryStructure = chkOriginalDataStructureTIFF.Checked;
                // Same rule as the PDF check: a custom path is required only when neither the
                // drawing nor the default location is chosen.
                if (!_autoConverterSettings.TiffSettings.SaveInDrawingPath & !_autoConverterSettings.TiffSettings.UseDefaultSavePath && (_autoConverterSettings.TiffSettings.CustomSavePath == "" || !IsValidPath(_autoConverterSettings.TiffSettings.CustomSavePath)))
                {
                    radTIFF.Checked = true;
                    txtCustomSavePathTIFF.Focus();
                    MessageBox.Show(string.Format(NOT_SELECTED_SAVE_PATH_ERROR_TEXT, "TIFF"), "TIFF Settings", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // jpeg
                _autoConverterSettings.JpegSettings.Activated = chkCreateJPEG.Checked;
                // Holds the JPEG resolution in dpi, with the same fallback to 150 as TIFF when the
                // text is not a number.
                double inventorPdfResolution_Jpg = 0;
                try
                {
                    if (!double.TryParse(cmbJPGResolution_Inventor.Text.ToString(), out inventorPdfResolution_Jpg))
                    {
                        inventorPdfResolution_Jpg = 150;
                    }
                }
                catch
                {
                    inventorPdfResolution_Jpg = 150;
                }
                _autoConverterSettings.JpegSettings.Jpg_Dpi = inventorPdfResolution_Jpg;
                _autoConverterSettings.JpegSettings.UseDefaultSavePath = radDefaultSavePathJPEG.Checked;
                _autoConverterSettings.JpegSettings.CustomSavePath = txtCustomSavePathJPEG.Text;
                _autoConverterSettings.JpegSettings.SaveInDrawingPath = radDrawingSavePathJPEG.Checked;
                _autoConverterSettings.JpegSettings.CreateJPEGSubFolder = chkUseJPEGSubFolder.Checked;
                _autoConverterSettings.JpegSettings.RebuildDirectoryStructure = chkOriginalDataStructureJPEG.Checked;
                if (!_autoConverterSettings.JpegSettings.SaveInDrawingPath & !_autoConverterSettings.JpegSettings.UseDefaultSavePath && (_autoConverterSettings.JpegSettings.CustomSavePath == "" || !IsValidPath(_autoConverterSettings.JpegSettings.CustomSavePath)))
                {
                    radJPEG.Checked = true;
                    txtCustomSavePathJPEG.Focus();
                    MessageBox.Show(string.Format(NOT_SELECTED_SAVE_PATH_ERROR_TEXT, "JPEG"), "JPEG Settings", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // dwg
                _autoConverterSettings.DwgSettings.Activated = chkCreateDWG.Checked;
                // The INI path is stored even when the custom INI radio is not checked, so a
                // previously typed path survives switching options.
                _autoConverterSettings.DwgSettings.UseCustomIni = radCustomDWG.Checked;
                _autoConverterSettings.DwgSettings.IniPathDWG = txtPathDWG.Text;
                _autoConverterSettings.DwgSettings.UseDefaultSavePath = radDefaultSavePathDWG.Checked;
                _autoConverterSettings.DwgSettings.CustomSavePath = txtCustomSavePathDWG.Text;
                _autoConverterSettings.DwgSettings.SaveInDrawingPath = radDrawingSavePathDWG.Checked;
                _autoConverterSettings.DwgSettings.CreateDWGSubFolder = chkUseDWGSubFolder.Checked;
                _autoConverterSettings.DwgSettings.RebuildDirectoryStructure = chkOriginalDataStructureDWG.Checked;
                if (!_autoConverterSettings.DwgSettings.SaveInDrawingPath & !_autoConverterSettings.DwgSettings.UseDefaultSavePath && (_autoConverterSettings.DwgSettings.CustomSavePath == "" || !IsValidPath(_autoConverterSettings.DwgSettings.CustomSavePath)))
                {
                    radDWG.Checked = true;
                    txtCustomSavePathDWG.Focus();
                    MessageBox.Show(string.Format(NOT_SELECTED_SAVE_PATH_ERROR_TEXT, "DWG"), "DWG Settings", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // dxf
                _autoConverterSettings.DxfSettings.Activated = chkCreateDXF.Checked;
                // As for DWG, the DXF INI path is stored whether or not the custom INI option is
                // chosen.
                _autoConverterSettings.DxfSettings.UseCustomIni = radCustomDXF.Checked;
                _autoConverterSettings.DxfSettings.IniPathDXF = txtPathDXF.Text;
                _autoConverterSettings.DxfSettings.UseDefaultSavePath = radDefaultSavePathDXF.Checked;
                _autoConverterSettings.DxfSettings.CustomSavePath = txtCustomSavePathDXF.Text;
                _autoConverterSettings.DxfSettings.SaveInDrawingPath = radDrawingSavePathDXF.Checked;
                _autoConverterSettings.DxfSettings.CreateDXFSubFolder = chkUseDXFSubFolder.Checked;
                _autoConverterSettings.DxfSettings.RebuildDirectoryStructure = chkOriginalDataStructureDXF.Checked;
                if (!_autoConverterSettings.DxfSettings.SaveInDrawingPath & !_autoConverterSettings.DxfSettings.UseDefaultSavePath && (_autoConverterSettings.DxfSettings.CustomSavePath == "" || !IsValidPath(_autoConverterSettings.DxfSettings.CustomSavePath)))
                {
                    radDXF.Checked = true;
                    txtCustomSavePathDXF.Focus();
                    MessageBox.Show(string.Format(NOT_SELECTED_SAVE_PATH_ERROR_TEXT, "DXF"), "DXF Settings", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // dwf
                _autoConverterSettings.DwfSettings.Activated = chkCreateDWF.Checked;
                _autoConverterSettings.DwfSettings.UseDefaultSavePath = radDefaultSavePathDWF.Checked;
                _autoConverterSettings.DwfSettings.CustomSavePath = txtCustomSavePathDWF.Text;
                _autoConverterSettings.DwfSettings.SaveInDrawingPath = radDrawingSavePathDWF.Checked;
                _autoConverterSettings.DwfSettings.CreateDWFSubFolder = chkUseDWFSubFolder.Checked;
                _autoConverterSettings.DwfSettings.RebuildDirectoryStructure = chkOriginalDataStructureDWF.Checked;
                if (!_autoConverterSettings.DwfSettings.SaveInDrawingPath & !_autoConverterSettings.DwfSettings.UseDefaultSavePath && (_autoConverterSettings.DwfSettings.CustomSavePath == "" || !IsValidPath(_autoConverterSettings.DwfSettings.CustomSavePath)))
                {
                    radDWF.Checked = true;
                    txtCustomSavePathDWF.Focus();
                    MessageBox.Show(string.Format(NOT_SELECTED_SAVE_PATH_ERROR_TEXT, "DWF"), "DWF Settings", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                // If none of the three DWF radios is checked, ExportType is not assigned and keeps
                // whatever value the settings object already had.
                if (radOnlyDrawingsDWF.Checked)
                {
                    _autoConverterSettings.DwfSettings.ExportType = FX64DWF.DXFExportType.onlyDrawings;
                }
                else if (radOnlyModelsDWF.Checked)
                {
                    _autoConverterSettings.DwfSettings.ExportType = FX64DWF.DXFExportType.onlyParts;
                }
                else if (radDrawingsAndModelsDWF.Checked)
                {
                    _autoConverterSettings.DwfSettings.ExportType = FX64DWF.DXFExportType.partsAndDrawings;
                }


                // cad
                _autoConverterSettings.CadSettings.Activated = chkCreateCAD.Checked;
                _autoConverterSettings.CadSettings.UseDefaultSavePath = radDefaultSavePathCAD.Checked;
                _autoConverterSettings.CadSettings.CustomSavePath = txtCustomSavePathCAD.Text;
                _autoConverterSettings.CadSettings.SaveInDrawingPath = radDrawingSavePathCAD.Checked;
                _autoConverterSettings.CadSettings.CreateSubFolderCAD = chkUseSubFolderCAD.Checked;
                _autoConverterSettings.CadSettings.RebuildDirectoryStructure = chkOriginalDataStructureCAD.Checked;
                if (!_autoConverterSettings.CadSettings.SaveInDrawingPath & !_autoConverterSettings.CadSettings.UseDefaultSavePath && (_autoConverterSettings.CadSettings.CustomSavePath == "" || !IsValidPath(_autoConverterSettings.CadSettings.CustomSavePath)))
                {
                    radCAD.Checked = true;
                    txtCustomSavePathCAD.Focus();
                    MessageBox.Show(string.Format(NOT_SELECTED_SAVE_PATH_ERROR_TEXT, "CAD"), "CAD Settings", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                _autoConverterSettings.CadSettings.OnlyFirstReference = radFirstReference_CAD.Checked;
                // A fresh list replaces the old one on each save, so unchecked formats drop out.
                // The checked formats are added in the list view's item order.
                _autoConverterSettings.CadSettings.ExportFormats = new List<TORDARIX_CadFormat>();
                foreach (ListViewItem item in lvwCADExportFormats.Items)
                {
                    if (item.Checked)
                    {
                        // Needs a Tag and at least two columns per item. A missing Tag or second
                        // column throws, and the outer catch ends the save with an error message.
                        _autoConverterSettings.CadSettings.ExportFormats.Add(new TORDARIX_CadFormat(item.Tag.ToString(), item.SubItems[1].Text));
                    }
                }

                // Drucksettings / Printeractor
                _autoConverterSettings.PlotterSettings.Activated = chkDirectPrint.Checked;
                _autoConverterSettings.PlotterSettings = _printerConfigs;
                // Convert.ToInt32 on the decimal Value rounds to the nearest integer, with halves
                // going to the even number.
                _autoConverterSettings.NumberOfCopies = Convert.ToInt32(numCopies.Value);

                // InventorServer Settings
                try
                {
                    // Server and licence keys go to the config file at CfgPath. Each boolean is
                    // written as the lowercase string "true" or "false".
                    FX64_Utility.writeConfigKey("StatusFolder", "RemoteServerExchangeDirectory", txtPathServerFolder.Text, FX64_Utility.CfgPath);
                    FX64_Utility.writeConfigKey("StatusFolder", "AutoStartServer", chkAutoStartServer.Checked ? "true" : "false", FX64_Utility.CfgPath);
                    FX64_Utility.writeConfigKey("StatusFolder", "AutoShutdownServer", chkAutoShutdownServer.Checked ? "true" : "false", FX64_Utility.CfgPath);
                    FX64_Utility.writeConfigKey("Licencing", "LicenceFile", txtLicPath.Text, FX64_Utility.CfgPath);
                }
                catch (Exception ex)
                {
                }
                try
                {
                    // A failure writing this key is only printed to the console, and the save goes
                    // on.
                    FX64_Utility.writeConfigKey("VaultJobs", "OnlyCheckedInFiles", chkNoCheckedOutFiles.Checked ? "true" : "false", FX64_Utility.CfgPath);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
                try
                {
                    // Wrapped in its own try, so a failure here is only logged and the remaining
                    // settings are still copied.
                    _autoConverterSettings.CheckInConvertedFilesInVault = chkCheckIn.Checked;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
                _autoConverterSettings.DeleteTemporaryVaultDownloads = chkDeleteTemporaryFiles.Checked;
                // Downloads go to the workspace only when the project radio is checked. Any other
                // choice stores false.
                _autoConverterSettings.DownloadVaultfilesToWorkspace = radVaultDownload_Project.Checked;

                // Erweiterte Suchoptionen
                _autoConverterSettings.FastSearch = chkFastSearchOptions.Checked;
                // AllComponentPaths and TopLevel come from two separate radio buttons and are
                // stored independently.
                _autoConverterSettings.AllComponentPaths = radComponentPaths.Checked;
                _autoConverterSettings.TopLevel = radToplevel.Checked;
                _autoConverterSettings.EqualName = chkFileNameEqual.Checked;

                // Verzeichnisse, die ignoriert werden sollen
                _autoConverterSettings.SearchIgnoreList = lstIgnore.Items.OfType<object>().Select(o => o.ToString()).ToList();
                // Refills the list box from the stored list, so afterwards it holds plain strings
                // that match exactly what was saved.
                lstIgnore.Items.Clear();
                lstIgnore.Items.AddRange(_autoConverterSettings.SearchIgnoreList.ToArray());

                // Properties Auslesen?
                _autoConverterSettings.ReadExtraInfo = chkReadExtraInfo.Checked;
                _autoConverterSettings.ReadDWG = chkDWG.Checked;

                // Watermark-Einstellungen
                updateWatermark();
                _autoConverterSettings.Watermark = _watermarkDef;
                _autoConverterSettings.WatermarkActivated = chkWatermark.Checked;


                // andere Einstellungen
                _autoConverterSettings.DefaultConverterTarget = txtDefaultConverterPath.Text;
                _autoConverterSettings.CreateJobSubFolder = chkJobSubFolder.Checked;
                _autoConverterSettings.RunUpdateCommand = chkUpdateCommand.Checked;
                _autoConverterSettings.AutoStartLocalServer = chkAutoStartLocal.Checked;
                _autoConverterSettings.AutoShutdownServerAfterJob = chkAutoShutdown.Checked;
                _autoConverterSettings.RestartInventorAfterCountReached = chkAutoRestart.Checked;
                // The restart count is stored even when automatic restart is off.
                _autoConverterSettings.RestartCount = Convert.ToInt32(numRestart.Value);
                _autoConverterSettings.AutoStartJobViewerOnSuccess = chkJobViewerAfterSuccess.Checked;
                _autoConverterSettings.AutoStartJobViewerOnWarning = chkJobViewerAfterWarning.Checked;
                _autoConverterSettings.AutoStartJobViewerOnError = chkJobViewerAfterError.Checked;
                // This cast truncates toward zero, unlike Convert.ToInt32 above, which rounds.
                // Example: 3.7 gives 3 here but 4 with Convert.ToInt32.
                _autoConverterSettings.iMaxPathCharCount = (int)numMaxPathChars.Value;

                // The form's current Font goes through an explicit conversion to SerializableFont
                // so it can be stored with the other settings.
                _autoConverterSettings.PlotDialogFont = (SerializableFont)this.Font;
                // Schreibt die Configurationen in die XML-Datei.
                FX64_Serialization.writeXML(_autoConverterSettings, _configFilePath);
                // A fresh Settings instance only sets the last opened tab before saving. If no tab
                // is selected, SelectedTab.Name throws and the outer catch reports it, after the XML
                // has already been written.
                var settings = new BrisaRo.Properties.Settings
                {
                    sLastOpenedTab = tabContainer.SelectedTab.Name
                };
                
                settings.Save();
            }
            catch (Exception ex)
            {
                // Shows the exception's own message under the title "Settings". The caller only
                // sees false.
                MessageBox.Show(ex.Message, "Settings", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            // Reached only when every path check passed and both the XML write and the settings
            // save completed.
            return true;
        }

        /// <summary>
        /// Accepts a path only if Path.GetFullPath returns exactly the same string, which means it
        /// is already absolute and normalized. For example, "C:\Out" passes. "Out" becomes the
        /// current directory plus "Out", and "C:/Out" becomes "C:\Out"; both differ from the input
        /// and fail. An empty string or a path with invalid characters makes GetFullPath throw, and
        /// the catch turns that into false. The comparison is ordinal and case-sensitive.
        /// </summary>
        private bool IsValidPath(string path)
        {
            try
            {
                string myPath = Path.GetFullPath(path);
                // An exact string match, so a path that changes under normalization, such as
                // "C:\a\..\b" becoming "C:\b", is rejected even though it points to a real
                // location.
                return (myPath == path);
            }
            catch
            {
                return false;
            }
        }
    }
}
