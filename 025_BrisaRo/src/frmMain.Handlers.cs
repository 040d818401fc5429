/*
 * Holds the event handlers of the settings editor's main form. The constructor builds the
 * controls, applies the language texts and loads the settings; OK closes only once SaveSettings
 * reports success, while Cancel closes without saving. Navigation radios switch tabs through their
 * Tag, and format and save-path radios show or enable just the controls of the chosen option.
 * updateWatermark copies the watermark controls into _watermarkDef. The printer handlers edit the
 * configuration object held in the selected configuration item's Tag and rebuild or trim the
 * printer list to match it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using RalmeNo;
using TORDARIX_Utility = RalmeNo.FX64_Utility;

namespace BrisaRo
{
    /// <summary>
    /// Constructor, fields and the handlers the other parts of frmMain call: the settings file
    /// BrisaRo.xml beside the program (read by the plot add-in), the ini keys, the printer lists.
    /// </summary>
    public partial class frmMain : Form
    {
        /// <summary>
        /// Looks up texts in the BrisaRo.Language resources of this assembly; the example-name
        /// labels take their prefix from the "lblBsp" entry.
        /// </summary>
        private ResourceManager _myLanguage = new ResourceManager("BrisaRo.Language", typeof(frmMain).Assembly);
        /// <summary>
        /// The folder comes from the executing assembly's location, not the working directory, so
        /// the path does not depend on where the program was started from.
        /// </summary>
        private string _configFilePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "BrisaRo.xml");
        private RalmeNo.FX64AutoConverterSettings _autoConverterSettings;
        private RalmeNo.FX64Printer _printerConfigs = new RalmeNo.FX64Printer();
        private RalmeNo.FX64ConvertedFileName _namingSchema;
        private RalmeNo.TORDARIX_WatermarkDefinition _watermarkDef;
        private string msgInvalidChar = "";

        public frmMain(string[] args)
        {
            InitializeComponent();
            InitializeLanguage();
            // InitializeComponent must run first, because the language texts and loaded settings
            // are written into the controls it creates.
            LoadSettings();
        }

        private void cmdOk_Click(object sender, EventArgs e)
        {
            // When SaveSettings returns false the form stays open.
            if (SaveSettings())
                Close();
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void radNavigation_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rad = (RadioButton)sender;
            // Both the radio being unchecked and the one being checked raise this event; only the
            // checked one switches the tab. Its Tag must hold a TabPage, or the cast throws.
            if (rad.Checked)
                tabContainer.SelectedTab = (TabPage)rad.Tag;
        }

        private void radFormat_CheckedChanged(object sender, EventArgs e)
        {
            // Each panel's visibility follows its own radio, so only the panel of the checked
            // format is shown.
            pnlFormatPDF.Visible = radPDF.Checked;
            pnlFormatTIFF.Visible = radTIFF.Checked;
            pnlFormatJPEG.Visible = radJPEG.Checked;
            pnlFormatDWG.Visible = radDWG.Checked;
            pnlFormatDXF.Visible = radDXF.Checked;
            pnlFormatDWF.Visible = radDWF.Checked;
            pnlFormatCAD.Visible = radCAD.Checked;
        }

        #region save paths (as radJPEG_CheckedChanged)

        private void radPDF_CheckedChanged(object sender, EventArgs e)
        {
            // Each save-path option enables just its own control: the default path its
            // data-structure box, the drawing path its subfolder box, the custom path its text
            // box.
            chkOriginalDataStructurePDF.Enabled = radDefaultSavePathPDF.Checked;
            chkUsePDFSubFolder.Enabled = radDrawingSavePathPDF.Checked;
            txtCustomSavePathPDF.Enabled = radCustomSavePathPDF.Checked;
        }

        private void radTIFF_CheckedChanged(object sender, EventArgs e)
        {
            chkOriginalDataStructureTIFF.Enabled = radDefaultSavePathTIFF.Checked;
            chkUseTIFFSubFolder.Enabled = radDrawingSavePathTIFF.Checked;
            txtCustomSavePathTIFF.Enabled = radCustomSavePathTIFF.Checked;
        }

        private void radDWG_CheckedChanged(object sender, EventArgs e)
        {
            chkOriginalDataStructureDWG.Enabled = radDefaultSavePathDWG.Checked;
            chkUseDWGSubFolder.Enabled = radDrawingSavePathDWG.Checked;
            txtCustomSavePathDWG.Enabled = radCustomSavePathDWG.Checked;
        }

        private void radDXF_CheckedChanged(object sender, EventArgs e)
        {
            chkOriginalDataStructureDXF.Enabled = radDefaultSavePathDXF.Checked;
            chkUseDXFSubFolder.Enabled = radDrawingSavePathDXF.Checked;
            txtCustomSavePathDXF.Enabled = radCustomSavePathDXF.Checked;
        }

        private void radDWF_CheckedChanged(object sender, EventArgs e)
        {
            chkOriginalDataStructureDWF.Enabled = radDefaultSavePathDWF.Checked;
            chkUseDWFSubFolder.Enabled = radDrawingSavePathDWF.Checked;
            txtCustomSavePathDWF.Enabled = radCustomSavePathDWF.Checked;
        }

        private void radCAD_CheckedChanged(object sender, EventArgs e)
        {
            chkOriginalDataStructureCAD.Enabled = radDefaultSavePathCAD.Checked;
            chkUseSubFolderCAD.Enabled = radDrawingSavePathCAD.Checked;
            txtCustomSavePathCAD.Enabled = radCustomSavePathCAD.Checked;
        }

        private void radCustomDWG_CheckedChanged(object sender, EventArgs e)
        {
            txtPathDWG.Enabled = radCustomDWG.Checked;
        }

        private void radCustomDXF_CheckedChanged(object sender, EventArgs e)
        {
            txtPathDXF.Enabled = radCustomDXF.Checked;
        }

        #endregion

        #region naming

        private void radNaming_CheckedChanged(object sender, EventArgs e)
        {
            // The chained assignments enable both suffix boxes of a naming mode together, and only
            // while that mode's radio is checked.
            txtSuffixBeforeNumber.Enabled = txtSuffixAfterNumber.Enabled = radApplySuffix.Checked;
            txtSuffixBeforeNumber_Rename.Enabled = txtSuffixAfterNumber_Rename.Enabled = radRenameOld.Checked;
        }

        /// <summary>Example name of a new file beside an existing one, as FX64NamingRule builds it.</summary>
        private void txtSuffixNumber_TextChanged(object sender, EventArgs e)
        {
            // With "_" before the number and nothing after it, the label reads the lblBsp text
            // followed by " Drawing1_0.pdf".
            lblBsp.Text = _myLanguage.GetString("lblBsp") + " Drawing1" + txtSuffixBeforeNumber.Text + "0" + txtSuffixAfterNumber.Text + ".pdf";
        }

        /// <summary>Example name of a renamed old file, as FX64NamingRule builds it.</summary>
        private void txtSuffixNumber_Rename_TextChanged(object sender, EventArgs e)
        {
            lblBsp2.Text = _myLanguage.GetString("lblBsp") + " Drawing1" + txtSuffixBeforeNumber_Rename.Text + "0" + txtSuffixAfterNumber_Rename.Text + ".pdf";
        }

        private void cmdDefineFileName_Click(object sender, EventArgs e)
        {
            frmNameGenerator nameGenerator = new frmNameGenerator(_namingSchema, TORDARIX_Utility.Language);
            nameGenerator.ShowDialog(this);
        }

        #endregion

        #region watermark

        private void chkWatermark_CheckedChanged(object sender, EventArgs e)
        {
            tabWatermarkSettings.Enabled = chkWatermark.Checked;
        }

        /// <summary>Writes the watermark controls into the definition (the reverse of LoadSettings).</summary>
        private void updateWatermark()
        {
            // Index i is cast to RelativePositionEnum, so this array must follow the enum's order.
            // When no radio is checked, RelativePosition keeps its previous value.
            RadioButton[] positions = { radTopLeft, radTop, radTopRight, radLeft, radCenter, radRight, radBottomLeft, radBottom, radBottomRight };
            for (int i = 0; i < positions.Length; i++)
                if (positions[i].Checked)
                    _watermarkDef.RelativePosition = (TORDARIX_WatermarkDefinition.RelativePositionEnum)i;

            // Center is the fallback whenever neither the left nor the right radio is checked; the
            // vertical choice below works the same way.
            if (radWatermarkTextJustification_H_left.Checked) _watermarkDef.HorizontalJustification = TORDARIX_WatermarkDefinition.WatermarkTextJustificationHorizontalEnum.Left;
            else if (radWatermarkTextJustification_H_right.Checked) _watermarkDef.HorizontalJustification = TORDARIX_WatermarkDefinition.WatermarkTextJustificationHorizontalEnum.Right;
            else _watermarkDef.HorizontalJustification = TORDARIX_WatermarkDefinition.WatermarkTextJustificationHorizontalEnum.Center;
            if (radWatermarkTextJustification_V_top.Checked) _watermarkDef.VerticalJustification = TORDARIX_WatermarkDefinition.WatermarkTextJustificationVerticalEnum.Top;
            else if (radWatermarkTextJustification_V_bottom.Checked) _watermarkDef.VerticalJustification = TORDARIX_WatermarkDefinition.WatermarkTextJustificationVerticalEnum.Bottom;
            else _watermarkDef.VerticalJustification = TORDARIX_WatermarkDefinition.WatermarkTextJustificationVerticalEnum.Center;

            double margin;
            // Text that does not parse leaves the previous margin in place.
            if (double.TryParse(txtMargin.Text, out margin)) _watermarkDef.RelativePositionMargin = margin;
            int x, y;
            // X and Y must both parse; otherwise the previous AbsolutePosition is kept.
            if (int.TryParse(txtX.Text, out x) && int.TryParse(txtY.Text, out y)) _watermarkDef.AbsolutePosition = new Point(x, y);
            // SelectedIndex is -1 when nothing is selected, and Math.Max turns that into 0, the
            // enum's first value.
            _watermarkDef.AbsolutePositionAnchorX = (TORDARIX_WatermarkDefinition.AbsolutePositionXEnum)Math.Max(0, cmbWatermarkAbsPos_AnchorX.SelectedIndex);
            _watermarkDef.AbsolutePositionAnchorY = (TORDARIX_WatermarkDefinition.AbsolutePositionYEnum)Math.Max(0, cmbWatermarkAbsPos_AnchorY.SelectedIndex);
            _watermarkDef.PositionType = radAbsolute.Checked ? TORDARIX_WatermarkDefinition.PositionTypeEnum.Absolute : TORDARIX_WatermarkDefinition.PositionTypeEnum.Relative;
            _watermarkDef.WatermarkType = radBOMqty.Checked ? TORDARIX_WatermarkDefinition.WatermarkTypeEnum.BOM_Quantity_Text : TORDARIX_WatermarkDefinition.WatermarkTypeEnum.PlainText;

            // The decimal values of the up-down controls are cast to float.
            _watermarkDef.Rotation = (float)numRotation.Value;
            _watermarkDef.FontSize = (float)numFontSize.Value;
            _watermarkDef.Bold = chkBold.Checked;
            _watermarkDef.Italic = chkItalic.Checked;
            // The label's background colour serves as the colour swatch, so the watermark colour
            // is read from BackColor.
            _watermarkDef.ForeColor = lblForeColor.BackColor;
            // Each line of the text box becomes one array entry.
            _watermarkDef.Text = txtText.Lines;
            // A two-entry array holds the pre-text first, then the post-text.
            _watermarkDef.PreAndPostText = new string[] { txtPreText.Text, txtPostText.Text };
        }

        #endregion

        #region printers

        /// <summary>Lists the printers of the selected configuration, each item holding its printer in Tag.</summary>
        private void lvwConfigurations_SelectedIndexChanged(object sender, EventArgs e)
        {
            lvwPrinters.Items.Clear();
            // With no configuration selected, the printer list stays empty.
            if (lvwConfigurations.SelectedItems.Count == 0)
                return;
            foreach (Printer printer in ((FX64PrinterConfiguration)lvwConfigurations.SelectedItems[0].Tag).Printers)
            {
                ListViewItem item = new ListViewItem(printer.PrinterName);
                // A printer with no paper size set shows an empty cell.
                item.SubItems.Add(printer.PrinterPaperSize == null ? "" : printer.PrinterPaperSize.FormatName);
                item.SubItems.Add(printer.DrawingPaperSize == null ? "" : printer.DrawingPaperSize.FormatName);
                item.SubItems.Add(printer.ScaleMode.ToString());
                // Tag holds the printer object itself, and the delete handler uses it to remove
                // the printer from its configuration.
                item.Tag = printer;
                lvwPrinters.Items.Add(item);
            }
        }

        /// <summary>Opens the printer dialog for a new entry; on OK its printer joins the selected configuration and the list.</summary>
        private void cmdAddPrinter_Click(object sender, EventArgs e)
        {
            frmPrinter addPrinterForm = new frmPrinter();
            // Cancel leaves the configuration unchanged.
            if (addPrinterForm.ShowDialog() != DialogResult.OK) return;
            ((FX64PrinterConfiguration)lvwConfigurations.SelectedItems[0].Tag).Printers.Add(addPrinterForm.NewPrinter);
            // The list is rebuilt from the configuration by rerunning the selection handler, so
            // the new printer appears.
            lvwConfigurations_SelectedIndexChanged(sender, e);
        }

        /// <summary>Edits the selected printer, as a double-click on it does.</summary>
        private void cmdEditPrinter_Click(object sender, EventArgs e)
        {
            if (lvwPrinters.SelectedItems.Count > 0) new frmPrinter(lvwPrinters.SelectedItems[0]).ShowDialog();
        }

        /// <summary>Removes the selected printer from the selected configuration and the list.</summary>
        private void cmdDeletePrinter_Click(object sender, EventArgs e)
        {
            if (lvwPrinters.SelectedItems.Count == 0) return;
            ((FX64PrinterConfiguration)lvwConfigurations.SelectedItems[0].Tag).Printers.Remove((Printer)lvwPrinters.SelectedItems[0].Tag);
            // The list item is removed only after its Tag has been used to update the
            // configuration, since SelectedItems[0] changes once the item is gone.
            lvwPrinters.SelectedItems[0].Remove();
        }

        #endregion
    }
}
