/*
 * Fills the main form's settings controls from a saved auto-converter configuration, and offers a
 * generic XML reader that returns a default value instead of throwing. LoadSettings reads the
 * settings object from _configFilePath, or builds a new one if the file is missing or reads as
 * null. It validates and backs up the plotter configuration when one exists, then copies each
 * section (general, PDF, TIFF, DWG, DXF, DWF, CAD, JPEG, plotter, server, licence, Vault, search,
 * watermark, converter and path length) into its controls. Several change handlers are called
 * directly along the way so that dependent controls match the loaded values. Server, licence and
 * Vault values come from a separate config file through getConfigKey, and a failed read there is
 * only written to the console.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using TORDARIX_Utility = RalmeNo.FX64_Utility;
using TORDARIX_Serialization = RalmeNo.FX64Serialization;

namespace BrisaRo
{
        public partial class frmMain : Form
        {
        /// <summary>
        /// Reads the settings and pushes them into the controls section by section, then selects a
        /// start tab; after it runs, _autoConverterSettings, _printerConfigs, _namingSchema and
        /// _watermarkDef hold the loaded values that the rest of the form works from.
        /// </summary>
        void LoadSettings()
        {
    // Macro to load settings section of form

            if ( File.Exists( _configFilePath ) )
            {
                // A missing file skips this read, and a null result from it is replaced by
                // defaults in the check below.
                _autoConverterSettings = TORDARIX_Serialization.readXML<RalmeNo.FX64AutoConverterSettings>( _configFilePath );
            }
            else
            {
                _autoConverterSettings = new RalmeNo.FX64AutoConverterSettings();
            }

            // The cast to object makes this a plain reference test, so any == operator defined on
            // the settings type is bypassed.
            if ( ( object )_autoConverterSettings == null )
                _autoConverterSettings = new RalmeNo.FX64AutoConverterSettings( );

            if ( (object)_autoConverterSettings.PlotterSettings != null )
            {
                    // The plotter settings are copied to _printerConfigs and passed by ref, so
                    // ValidateConfiguration can replace the reference itself; BackUpConfigFile is
                    // called only on this path and only after validation.
                    _printerConfigs = _autoConverterSettings.PlotterSettings;
                    ValidateConfiguration(ref _printerConfigs);
                    BackUpConfigFile();
            }

            // RefreshForm is called before any of the controls below are assigned from the
            // settings.
            RefreshForm();

// Global settings
            // Global settings -  general

            numCopies.Value = ( decimal )_autoConverterSettings.NumberOfCopies;
            chkAutoCreate.Checked = _autoConverterSettings.CreateOnClose;
            chkRequestConfirmation.Checked = _autoConverterSettings.RequestCreateOnCloseConfirmation;
            chkTimeStamp.Checked = _autoConverterSettings.PrintTimeStamp;
            chkOrderBySheetsize.Checked = _autoConverterSettings.OrderDrawingsBySheetsize;
            chkOrderAlphabetic.Checked = _autoConverterSettings.OrderDrawingsAlphabetically;

            var nr = _autoConverterSettings.NamingRule;
            // Suffix selects radApplySuffix and RenameOldVersion selects radRenameOld; any other
            // naming rule value falls through to overwrite.
            if ( nr.NamingRule == RalmeNo.FX64NamingRulesEnum.Suffix )
                radApplySuffix.Checked = true;
            else if ( nr.NamingRule == RalmeNo.FX64NamingRulesEnum.RenameOldVersion )
                radRenameOld.Checked = true;
            else
                radOverwrite.Checked = true;

            // The handler is called directly with null sender and event args, so it must not use
            // either of them; the same holds for every handler invoked this way below.
            radNaming_CheckedChanged( null, null );

            txtSuffixAfterNumber.Text = nr.Post;
            txtSuffixBeforeNumber.Text = nr.Pre;
            // Runs after both suffix texts are set, so the handler sees the new Pre and Post
            // values together.
            txtSuffixNumber_TextChanged( null, null );

            txtSuffixAfterNumber_Rename.Text = nr.PostOld;
            txtSuffixBeforeNumber_Rename.Text = nr.PreOld;
            // Same step for the rename-old texts, which come from PreOld and PostOld.
            txtSuffixNumber_Rename_TextChanged( null, null );

            // The file name schema has no control here; it is kept in _namingSchema only.
            _namingSchema = _autoConverterSettings.FileNameSchema;


            // Global settings -  PDF

            chkCreatePDF.Checked = _autoConverterSettings.PdfSettings.Activated;
            chkActiveSheetOnlyPDF.Checked = _autoConverterSettings.PdfSettings.ConvertActiveSheetOnly;
            chkSeparateSheets.Checked = _autoConverterSettings.PdfSettings.ConvertSheetsSeparately;
            chkFirstSheetOnlyPDF.Checked = _autoConverterSettings.PdfSettings.ConvertFirstSheetOnly;
            chkAllColorBlack.Checked = _autoConverterSettings.PdfSettings.AllColorBlack;
            chkRemoveLineWeight.Checked = _autoConverterSettings.PdfSettings.RemoveLineWeight;


            txtCustomSavePathPDF.Text = _autoConverterSettings.PdfSettings.CustomSavePath;
            chkUsePDFSubFolder.Checked = _autoConverterSettings.PdfSettings.CreatePDFSubFolder;
            radDrawingSavePathPDF.Checked = _autoConverterSettings.PdfSettings.SaveInDrawingPath;
            radDefaultSavePathPDF.Checked = _autoConverterSettings.PdfSettings.UseDefaultSavePath;
            // The custom path choice is not stored but derived: with SaveInDrawingPath false and
            // UseDefaultSavePath false, custom is checked. The TIFF, DWG, DXF, DWF, CAD and JPEG
            // sections below use the same rule.
            radCustomSavePathPDF.Checked = ( !radDefaultSavePathPDF.Checked && !radDrawingSavePathPDF.Checked );
            chkOriginalDataStructurePDF.Checked = _autoConverterSettings.PdfSettings.RebuildDirectoryStructure;
            // Called after all PDF path controls are set, so the handler sees the final state.
            radPDF_CheckedChanged( null, null );

            // Inventor

            cmbPDFResolution_Inventor.Text = _autoConverterSettings.PdfSettings.InventorPDF_VectorResolution.ToString( );

            // Global settigns - TIFF

            chkCreateTIFF.Checked = _autoConverterSettings.TiffSettings.Activated;

            // Inventor
            {
                // The int cast yields whole-number text, for example 300, which is compared with
                // the combo items' text.
                string val = ( ( int )_autoConverterSettings.TiffSettings.Tiff_Dpi ).ToString();
                int valIndex = -1;

                try
                {
                    // IndexOf gives -1 when no item equals the string.
                    valIndex = cmbTIFFResolution_Inventor.Items.IndexOf( val );
                }
                catch
                {
                    valIndex = -1;
                }

                // A saved resolution that is not in the list is appended, and Add returns the new
                // item's index, so the saved value is always the one selected.
                if ( valIndex == -1 )
                    valIndex = cmbTIFFResolution_Inventor.Items.Add( val );

                cmbTIFFResolution_Inventor.SelectedIndex = valIndex;
            }


            txtCustomSavePathTIFF.Text = _autoConverterSettings.TiffSettings.CustomSavePath;
            chkUseTIFFSubFolder.Checked = _autoConverterSettings.TiffSettings.CreateTIFFSubFolder;
            radDrawingSavePathTIFF.Checked = _autoConverterSettings.TiffSettings.SaveInDrawingPath;
            radDefaultSavePathTIFF.Checked = _autoConverterSettings.TiffSettings.UseDefaultSavePath;
            radCustomSavePathTIFF.Checked = ( !radDefaultSavePathTIFF.Checked && !radDrawingSavePathTIFF.Checked );
            chkOriginalDataStructureTIFF.Checked = _autoConverterSettings.TiffSettings.RebuildDirectoryStructure;
            radTIFF_CheckedChanged( null, null );


            // Global settings -  DWG

            chkCreateDWG.Checked = _autoConverterSettings.DwgSettings.Activated;
            // The ini path text is set before the handler runs, so the handler sees both the
            // choice and the path.
            radCustomDWG.Checked = _autoConverterSettings.DwgSettings.UseCustomIni;
            txtPathDWG.Text = _autoConverterSettings.DwgSettings.IniPathDWG;
            radCustomDWG_CheckedChanged( null, null );
            txtCustomSavePathDWG.Text = _autoConverterSettings.DwgSettings.CustomSavePath;
            chkUseDWGSubFolder.Checked = _autoConverterSettings.DwgSettings.CreateDWGSubFolder;
            radDrawingSavePathDWG.Checked = _autoConverterSettings.DwgSettings.SaveInDrawingPath;
            radDefaultSavePathDWG.Checked = _autoConverterSettings.DwgSettings.UseDefaultSavePath;
            radCustomSavePathDWG.Checked = ( !radDefaultSavePathDWG.Checked && !radDrawingSavePathDWG.Checked );
            chkOriginalDataStructureDWG.Checked = _autoConverterSettings.DwgSettings.RebuildDirectoryStructure;
            radDWG_CheckedChanged( null, null );


            // Global settings -  DXF

            chkCreateDXF.Checked = _autoConverterSettings.DxfSettings.Activated;
            radCustomDXF.Checked = _autoConverterSettings.DxfSettings.UseCustomIni;
            txtPathDXF.Text = _autoConverterSettings.DxfSettings.IniPathDXF;
            radCustomDXF_CheckedChanged( null, null );
            chkUseDXFSubFolder.Checked = _autoConverterSettings.DxfSettings.CreateDXFSubFolder;
            txtCustomSavePathDXF.Text = _autoConverterSettings.DxfSettings.CustomSavePath;
            radDrawingSavePathDXF.Checked = _autoConverterSettings.DxfSettings.SaveInDrawingPath;
            radDefaultSavePathDXF.Checked = _autoConverterSettings.DxfSettings.UseDefaultSavePath;
            radCustomSavePathDXF.Checked = ( !radDefaultSavePathDXF.Checked && !radDrawingSavePathDXF.Checked );
            chkOriginalDataStructureDXF.Checked = _autoConverterSettings.DxfSettings.RebuildDirectoryStructure;
            radDXF_CheckedChanged( null, null );

            // Global settings -  DWF

            chkCreateDWF.Checked = _autoConverterSettings.DwfSettings.Activated;
            chkUseDWFSubFolder.Checked = _autoConverterSettings.DwfSettings.CreateDWFSubFolder;
            txtCustomSavePathDWF.Text = _autoConverterSettings.DwfSettings.CustomSavePath;
            radDrawingSavePathDWF.Checked = _autoConverterSettings.DwfSettings.SaveInDrawingPath;
            radDefaultSavePathDWF.Checked = _autoConverterSettings.DwfSettings.UseDefaultSavePath;
            radCustomSavePathDWF.Checked = ( !radDefaultSavePathDWF.Checked && !radDrawingSavePathDWF.Checked );
            chkOriginalDataStructureDWF.Checked = _autoConverterSettings.DwfSettings.RebuildDirectoryStructure;
            radDWF_CheckedChanged( null, null );

            // Each case sets all three radios explicitly; an unrecognised export type falls back
            // to drawings only, like onlyDrawings.
            switch ( _autoConverterSettings.DwfSettings.ExportType )
            {
                case RalmeNo.FX64DWF.DXFExportType.onlyDrawings:
                    radOnlyDrawingsDWF.Checked = true;
                    radOnlyModelsDWF.Checked = false;
                    radDrawingsAndModelsDWF.Checked = false;
                    break;
                case RalmeNo.FX64DWF.DXFExportType.onlyParts:
                    radOnlyDrawingsDWF.Checked = false;
                    radOnlyModelsDWF.Checked = true;
                    radDrawingsAndModelsDWF.Checked = false;
                    break;
                case RalmeNo.FX64DWF.DXFExportType.partsAndDrawings:
                    radOnlyDrawingsDWF.Checked = false;
                    radOnlyModelsDWF.Checked = false;
                    radDrawingsAndModelsDWF.Checked = true;
                    break;
                default:
                    radOnlyDrawingsDWF.Checked = true;
                    radOnlyModelsDWF.Checked = false;
                    radDrawingsAndModelsDWF.Checked = false;
                    break;
            }

            // Global settings :  CAD

            chkCreateCAD.Checked = _autoConverterSettings.CadSettings.Activated;
            chkUseSubFolderCAD.Checked = _autoConverterSettings.CadSettings.CreateSubFolderCAD;
            txtCustomSavePathCAD.Text = _autoConverterSettings.CadSettings.CustomSavePath;
            radDrawingSavePathCAD.Checked = _autoConverterSettings.CadSettings.SaveInDrawingPath;
            radDefaultSavePathCAD.Checked = _autoConverterSettings.CadSettings.UseDefaultSavePath;
            radCustomSavePathCAD.Checked = ( !radDrawingSavePathCAD.Checked && !radDefaultSavePathCAD.Checked );
            chkOriginalDataStructureCAD.Checked = _autoConverterSettings.CadSettings.RebuildDirectoryStructure;
            radCAD_CheckedChanged( null, null );

            radFirstReference_CAD.Checked = _autoConverterSettings.CadSettings.OnlyFirstReference;
            // Exactly one of the two reference radios ends up checked, as the second is the
            // negation of the first.
            radAllReferences_CAD.Checked = !radFirstReference_CAD.Checked;

            // CAD export formats
            foreach ( var format in _autoConverterSettings.CadSettings.ExportFormats )
            {
                // Each list item's Tag must hold a TORDARIX_CadFormat, or the cast throws. Saved
                // formats with no matching item are skipped. Items not in the saved list keep
                // whatever checked state they already had.
                var item = lvwCADExportFormats.Items.OfType<ListViewItem>( ).FirstOrDefault( l => ( ( RalmeNo.TORDARIX_CadFormat )l.Tag ).Extension == format.Extension );
                if ( item != null )
                {
                    item.Checked = true;
                }
            }

            // Global settings :  JPEG
            

            // Inventor
            {
                // Same lookup-or-append selection as for TIFF, applied to the JPEG resolution
                // combo.
                string val = ( ( int )_autoConverterSettings.JpegSettings.Jpg_Dpi ).ToString();
                int valIndex = -1;

                try
                {
                    valIndex = cmbJPGResolution_Inventor.Items.IndexOf( val );
                }
                catch
                {
                    valIndex = -1;
                }

                if ( valIndex == -1 )
                    valIndex = cmbJPGResolution_Inventor.Items.Add( val );

                cmbJPGResolution_Inventor.SelectedIndex = valIndex;
            }

            chkCreateJPEG.Checked = _autoConverterSettings.JpegSettings.Activated;
            chkUseJPEGSubFolder.Checked = _autoConverterSettings.JpegSettings.CreateJPEGSubFolder;
            txtCustomSavePathJPEG.Text = _autoConverterSettings.JpegSettings.CustomSavePath;
            radDrawingSavePathJPEG.Checked = _autoConverterSettings.JpegSettings.SaveInDrawingPath;
            radDefaultSavePathJPEG.Checked = _autoConverterSettings.JpegSettings.UseDefaultSavePath;
            radCustomSavePathJPEG.Checked = ( !radDrawingSavePathJPEG.Checked && !radDefaultSavePathJPEG.Checked );
            chkOriginalDataStructureJPEG.Checked = _autoConverterSettings.JpegSettings.RebuildDirectoryStructure;
            radJPEG_CheckedChanged( null, null );


            // Global settings -  Uploader

            chkDirectPrint.Checked = _autoConverterSettings.PlotterSettings.Activated;

            // With no current configuration, the name is taken from PlotConfigBackup.xml in a
            // PlotConfigBackup folder beside the executing assembly.
            if ( _autoConverterSettings.PlotterSettings.Configurations.CurrentConfiguration != null )
            {
                txtDirectPrintConfig.Text = _autoConverterSettings.PlotterSettings.Configurations.CurrentConfiguration.ConfigurationName;
            }
            else
            {
                // The folder is built from the assembly's location, not the working directory, so
                // the backup is found wherever the program is started from.
                var path = System.IO.Path.Combine( System.IO.Path.GetDirectoryName( Assembly.GetExecutingAssembly( ).Location ), "PlotConfigBackup" );

                if ( File.Exists( System.IO.Path.Combine( path, "PlotConfigBackup.xml" ) ) )
                {
                    try
                    {
                        // readXML returns null on any read failure; a null result, or a backup
                        // with no current configuration, makes the next line throw, and the catch
                        // then leaves the name empty.
                        _autoConverterSettings.PlotterSettings = BrisaRo.frmMain.readXML<RalmeNo.FX64Printer>( System.IO.Path.Combine( path, "PlotConfigBackup.xml" ) );
                        txtDirectPrintConfig.Text = _autoConverterSettings.PlotterSettings.Configurations.CurrentConfiguration.ConfigurationName;
                    }
                    catch ( Exception )
                    {
                        txtDirectPrintConfig.Text = "";
                    }
                }
                else
                {
                    txtDirectPrintConfig.Text = "";
                }
            }


            // Global settings -  Server

            try
            {
                // A failed key read is only written to the console and leaves the control as it
                // was; the server, licence and Vault reads below behave the same way.
                txtPathServerFolder.Text = TORDARIX_Utility.getConfigKey( "StatusFolder", "RemoteServerExchangeDirectory", TORDARIX_Utility.CfgPath );
            }
            catch ( Exception ex )
            {
                Console.WriteLine( ex.Message );
            }

            try
            {
                // The comparison is exact and case-sensitive: only "true" checks the box, so
                // "True" or "1" leaves it unchecked.
                chkAutoStartServer.Checked = TORDARIX_Utility.getConfigKey( "StatusFolder", "AutoStartServer", TORDARIX_Utility.CfgPath ).Equals( "true" );
            }
            catch ( Exception ex )
            {
                Console.WriteLine( ex.Message );
            }

            try
            {
                chkAutoShutdownServer.Checked = TORDARIX_Utility.getConfigKey( "StatusFolder", "AutoShutdownServer", TORDARIX_Utility.CfgPath ).Equals( "true" );
            }
            catch ( Exception ex )
            {
                Console.WriteLine( ex.Message );
            }


            // Global settings -  Licence

            try
            {
                txtLicPath.Text = TORDARIX_Utility.getConfigKey( "Licencing", "LicenceFile", TORDARIX_Utility.CfgPath );
            }
            catch ( Exception ex )
            {
                Console.WriteLine( ex.Message );
            }


            // Vault
            try
            {
                // Same exact "true" test, read from the VaultJobs section.
                chkNoCheckedOutFiles.Checked = TORDARIX_Utility.getConfigKey( "VaultJobs", "OnlyCheckedInFiles", TORDARIX_Utility.CfgPath ).Equals( "true" );
            }
            catch ( Exception ex )
            {
                Console.WriteLine( ex.Message );
            }


            // VaultSearch
            try
            {
                // A plain property read on the loaded settings, guarded like the config-file
                // reads.
                chkCheckIn.Checked = _autoConverterSettings.CheckInConvertedFilesInVault;
            }
            catch ( Exception ex )
            {
                Console.WriteLine( ex.Message );
            }

            chkDeleteTemporaryFiles.Checked = _autoConverterSettings.DeleteTemporaryVaultDownloads;

            radVaultDownload_Project.Checked = _autoConverterSettings.DownloadVaultfilesToWorkspace;
            // The exchange radio is always the opposite of the workspace radio, so exactly one
            // download target is shown.
            radVaultDownload_Exchange.Checked = !radVaultDownload_Project.Checked;


            chkFastSearchOptions.Checked = _autoConverterSettings.FastSearch;
            // The quick search panel is enabled only while fast search is checked.
            pnlQuickSearch.Enabled = chkFastSearchOptions.Checked;
            radComponentPaths.Checked = _autoConverterSettings.AllComponentPaths;
            radAssemblyPath.Checked = !radComponentPaths.Checked;
            radToplevel.Checked = _autoConverterSettings.TopLevel;
            radRecurse.Checked = !radToplevel.Checked;
            chkFileNameEqual.Checked = _autoConverterSettings.EqualName;

            // Clearing first keeps a second load from adding the entries again.
            lstIgnore.Items.Clear();
            
            // Only a null list gets the two default entries; an empty saved list leaves the list
            // box empty.
            if ( _autoConverterSettings.SearchIgnoreList == null )
            {
                lstIgnore.Items.AddRange( new string[] { "OldVersions", "Templates" } );
            }
            else
            {
                lstIgnore.Items.AddRange( _autoConverterSettings.SearchIgnoreList.ToArray( ) );
            }
            chkReadExtraInfo.Checked = _autoConverterSettings.ReadExtraInfo;
            chkDWG.Checked = _autoConverterSettings.ReadDWG;

// Watermarks

            chkWatermark.Checked = _autoConverterSettings.WatermarkActivated;
            // The handler runs before the watermark fields are filled in.
            chkWatermark_CheckedChanged( null, null );

            // A null watermark is replaced by a new default definition, so every read below has an
            // object to work on.
            _watermarkDef = _autoConverterSettings.Watermark;
            if ( _autoConverterSettings.Watermark == null )
            {
                _watermarkDef = new RalmeNo.TORDARIX_WatermarkDefinition( );
            }

            // There is no default case: a position value outside the nine listed leaves all
            // position radios unchanged.
            switch ( _watermarkDef.RelativePosition )
            {
                case RalmeNo.TORDARIX_WatermarkDefinition.RelativePositionEnum.Bottom:
                    radBottom.Checked = true;
                    break;
                case RalmeNo.TORDARIX_WatermarkDefinition.RelativePositionEnum.BottomLeft:
                    radBottomLeft.Checked = true;
                    break;
                case RalmeNo.TORDARIX_WatermarkDefinition.RelativePositionEnum.BottomRight:
                    radBottomRight.Checked = true;
                    break;
                case RalmeNo.TORDARIX_WatermarkDefinition.RelativePositionEnum.Center:
                    radCenter.Checked = true;
                    break;
                case RalmeNo.TORDARIX_WatermarkDefinition.RelativePositionEnum.Left:
                    radLeft.Checked = true;
                    break;
                case RalmeNo.TORDARIX_WatermarkDefinition.RelativePositionEnum.Right:
                    radRight.Checked = true;
                    break;
                case RalmeNo.TORDARIX_WatermarkDefinition.RelativePositionEnum.Top:
                    radTop.Checked = true;
                    break;
                case RalmeNo.TORDARIX_WatermarkDefinition.RelativePositionEnum.TopLeft:
                    radTopLeft.Checked = true;
                    break;
                case RalmeNo.TORDARIX_WatermarkDefinition.RelativePositionEnum.TopRight:
                    radTopRight.Checked = true;
                    break;
            }

            // Center shares its branch with default, so any unrecognised horizontal value shows as
            // centered.
            switch ( _watermarkDef.HorizontalJustification )
            {
                case RalmeNo.TORDARIX_WatermarkDefinition.WatermarkTextJustificationHorizontalEnum.Center:
                default:
                    radWatermarkTextJustification_H_center.Checked = true;
                    break;
                case RalmeNo.TORDARIX_WatermarkDefinition.WatermarkTextJustificationHorizontalEnum.Left:
                    radWatermarkTextJustification_H_left.Checked = true;
                    break;
                case RalmeNo.TORDARIX_WatermarkDefinition.WatermarkTextJustificationHorizontalEnum.Right:
                    radWatermarkTextJustification_H_right.Checked = true;
                    break;
            }
            // Same for the vertical justification: unknown values show as center.
            switch ( _watermarkDef.VerticalJustification )
            {
                case RalmeNo.TORDARIX_WatermarkDefinition.WatermarkTextJustificationVerticalEnum.Bottom:
                    radWatermarkTextJustification_V_bottom.Checked = true;
                    break;
                case RalmeNo.TORDARIX_WatermarkDefinition.WatermarkTextJustificationVerticalEnum.Center:
                default:
                    radWatermarkTextJustification_V_center.Checked = true;
                    break;
                case RalmeNo.TORDARIX_WatermarkDefinition.WatermarkTextJustificationVerticalEnum.Top:
                    radWatermarkTextJustification_V_top.Checked = true;
                    break;
            }

            txtMargin.Text = _watermarkDef.RelativePositionMargin.ToString( );

            txtX.Text = _watermarkDef.AbsolutePosition.X.ToString( );
            txtY.Text = _watermarkDef.AbsolutePosition.Y.ToString( );
            // The anchor enum's numeric value is used as the combo index, so the enum order must
            // match the item order; a value past the last item makes SelectedIndex throw
            // ArgumentOutOfRangeException.
            cmbWatermarkAbsPos_AnchorX.SelectedIndex = ( int )_watermarkDef.AbsolutePositionAnchorX;
            cmbWatermarkAbsPos_AnchorY.SelectedIndex = ( int )_watermarkDef.AbsolutePositionAnchorY;

            // Each radio is checked only on an exact match, so a position type that is neither
            // Relative nor Absolute leaves both unchecked.
            radRelative.Checked = ( _watermarkDef.PositionType == RalmeNo.TORDARIX_WatermarkDefinition.PositionTypeEnum.Relative );
            radAbsolute.Checked = ( _watermarkDef.PositionType == RalmeNo.TORDARIX_WatermarkDefinition.PositionTypeEnum.Absolute );

            radPlainText.Checked = ( _watermarkDef.WatermarkType == RalmeNo.TORDARIX_WatermarkDefinition.WatermarkTypeEnum.PlainText );
            radBOMqty.Checked = ( _watermarkDef.WatermarkType == RalmeNo.TORDARIX_WatermarkDefinition.WatermarkTypeEnum.BOM_Quantity_Text );

            // A NumericUpDown throws ArgumentOutOfRangeException when Value lies outside its
            // Minimum and Maximum, so saved rotation and font size must fit the controls' ranges;
            // the same applies to the copy count, restart count and path length.
            numRotation.Value = Convert.ToDecimal( _watermarkDef.Rotation );
            numFontSize.Value = Convert.ToDecimal( _watermarkDef.FontSize );

            chkBold.Checked = _watermarkDef.Bold;
            chkItalic.Checked = _watermarkDef.Italic;

            // The chained assignment gives the preview text, the watermark text and the colour
            // swatch the same colour.
            txtExample.ForeColor = txtText.ForeColor = lblForeColor.BackColor = _watermarkDef.ForeColor;

            // The text array becomes one line per element, and the year check below compares the
            // joined text.
            txtText.Lines = _watermarkDef.Text;
            // Watermark text that still equals one of the listed "TORDARIX Plot" year strings is
            // replaced by the 2022 string. Any other text, including multi-line text, is kept as
            // loaded.
            if ( txtText.Text == "TORDARIX Plot 2014" || txtText.Text == "TORDARIX Plot 2015" || txtText.Text == "TORDARIX Plot 2016" || txtText.Text == "TORDARIX Plot 2017" || txtText.Text == "TORDARIX Plot 2018" || txtText.Text == "TORDARIX Plot 2019" || txtText.Text == "TORDARIX Plot 2020" || txtText.Text == "TORDARIX Plot 2021" )
            {
                txtText.Text = "TORDARIX Plot 2022";
            }

            // Index 0 holds the text before the value and index 1 the text after it, so the array
            // needs at least two elements.
            txtPreText.Text = _watermarkDef.PreAndPostText[ 0 ];
            txtPostText.Text = _watermarkDef.PreAndPostText[ 1 ];

            // default converter
            if ( _autoConverterSettings.DefaultConverterTarget == "" )
            {
                // Only an empty string falls back to the user's Personal folder; a null target is
                // not equal to "" and goes to the else branch.
                txtDefaultConverterPath.Text = Environment.GetFolderPath( Environment.SpecialFolder.Personal );
            }
            else
            {
                txtDefaultConverterPath.Text = _autoConverterSettings.DefaultConverterTarget;
            }

            chkJobSubFolder.Checked = _autoConverterSettings.CreateJobSubFolder;
            chkUpdateCommand.Checked = _autoConverterSettings.RunUpdateCommand;

            chkAutoStartLocal.Checked = _autoConverterSettings.AutoStartLocalServer;
            chkAutoShutdown.Checked = _autoConverterSettings.AutoShutdownServerAfterJob;
            chkAutoRestart.Checked = _autoConverterSettings.RestartInventorAfterCountReached;
            // The restart count only shows here; whether it is used depends on the auto-restart
            // checkbox above.
            numRestart.Value = ( decimal )_autoConverterSettings.RestartCount;

            chkJobViewerAfterSuccess.Checked = _autoConverterSettings.AutoStartJobViewerOnSuccess;
            chkJobViewerAfterWarning.Checked = _autoConverterSettings.AutoStartJobViewerOnWarning;
            chkJobViewerAfterError.Checked = _autoConverterSettings.AutoStartJobViewerOnError;

            // Global settings -  PathLength

            numMaxPathChars.Value = ( decimal )_autoConverterSettings.iMaxPathCharCount;

            // A fresh Properties.Settings instance gives the stored application flag that decides
            // which tab opens first.
            var appSettings = new Properties.Settings( );
            // With bShowServerSettings true, the first page tagged "Server" is picked; with it
            // false, the first tagged page whose tag is anything else. Untagged pages are never
            // chosen, and First throws InvalidOperationException when no page qualifies.
            var tab = tabContainer.TabPages.OfType<TabPage>().First( p => p.Tag != null && p.Tag.ToString().Equals( "Server" ) == appSettings.bShowServerSettings );

            tabContainer.SelectedTab = tab;
        }

        /// <summary>
        /// Deserialises a file into T, and returns default(T), which is null for reference types,
        /// on any failure such as a missing file or bad XML, so callers must check the result.
        /// </summary>
        public static T readXML<T>( string filePath)
        {
            try
            {
                // The serializer is built for T at call time, so T must be a type XmlSerializer
                // can handle; if it is not, the constructor throws and the catch returns default.
                XmlSerializer x = new XmlSerializer( typeof( T ) );

                // The reader is closed explicitly once deserialisation succeeds.
                TextReader m_XmlReader = new StreamReader( filePath );
                T retVal = ( T )x.Deserialize( m_XmlReader );
                m_XmlReader.Close( );
                
                return retVal;
            }
            catch
            {
                // Every exception ends up here, so a missing file and a malformed file give the
                // same result.
                return default( T );
            }
        }
    }
}
