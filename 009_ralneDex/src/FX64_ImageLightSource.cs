/*
 * Edits the size of an image-based light source: a width and height in centimetres and a pixel
 * size in millimetres, tied together by the chosen image's pixel dimensions so the aspect ratio
 * follows the image. Picking a file loads the image, derives the pixel size from the current width
 * and the height from the pixel size. When the hosting form has a part occurrence, it also writes
 * the image into that part's sketch picture and updates the part and its assembly. With an image
 * loaded, an edit in any of the three boxes recomputes the other two and raises
 * ParamsChangedEventHandler for height, then width. bChanging stops these handlers from
 * re-entering one another, and bSettingValues mutes the width and height handlers during
 * construction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ralneDex;
using Inventor;
using System.IO;
using ZedGraph;
using FX64_Detector;

namespace ralneDex
{
/// <summary>
/// Mouse press and release events come from the base control and are wired in OnLoad; parameters,
/// styling and localization come through the implemented interfaces.
/// </summary>
[Serializable]
public class FX64_ImageLightSource:ralneDex.FX64_Controls.FX64_UserControlMouseEvents, FX64_IControlParameters, FX64_IPresentationStyle, FX64_ILocalizable
{
    /// <summary>
    /// True while the constructor fills the boxes; the width and height TextChanged handlers ignore
    /// every change while it is set.
    /// </summary>
    private bool _bSettingValues;

    /// <summary>
    /// Both model parameters start at 2, and ResetToDefault returns them to 2.
    /// </summary>
    private FX64_Parameter _modelWidth = new FX64_Parameter("width", 2);
    private FX64_Parameter _modelHeight = new FX64_Parameter("height", 2);

    private List<FX64_Parameter> _controlParameters = new List<FX64_Parameter>();

    /// <summary>
    /// Stays null until a file is picked; while it is null, width and height change independently
    /// and pixel size edits do nothing.
    /// </summary>
    internal Image selectedImage;
    private string selectedImagePath = "";
          

    public FX64_ImageLightSource()
    {
        // Set before InitializeComponent so the handlers attached there ignore both the designer
        // values and the values written below.
        this.bSettingValues = true;
        this.InitializeComponent();
        this.InitializeLanguage();

        this.SetStyleToControl();
        try
        {
          
            // Width is added before height, so consumers of ControlParameters see them in that
            // order.
            this._controlParameters.Add(this._modelWidth);
            this._controlParameters.Add(this._modelHeight);
    
            // Replaces the designer's 10000 defaults with the model's value of 2.
            txtWidth.Value   = _modelWidth.Value;    
            txtHeight.Value  = _modelHeight.Value;    
            
            
        }
        catch (Exception e)
        {
            FX64_Utility.LogException(e);
            FX64_Utility.Log("Exception in FX64_Square > value initialization");
        }
        this.bSettingValues = false;
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public List<FX64_Parameter> ControlParameters
    {
        // Copies the current box values into the model parameters on every read, so callers always
        // get what is on screen.
        get
        {
            
            this._modelWidth.Value = this.txtWidth.Value;
            
            this._modelHeight.Value = this.txtHeight.Value;

            return this._controlParameters;
        }
        set
        {
            this._controlParameters = value;
        }
    }

    /// <summary>
    /// Applies the shared theme to this control and its direct children only; controls nested
    /// deeper keep their own colours.
    /// </summary>
    public void SetStyleToControl()
    {
        Color color     =   FX64_Utility.ForeColor;
        FX64_LambdaSpectApplication.eBackColorStyle backcolorStyle = FX64_Utility.BackColorStyle;

        ForeColor = color;
        if (backcolorStyle == FX64_LambdaSpectApplication.eBackColorStyle.eDark)
        {
            BackColor = (FX64_Utility.DarkBackground);
        } else
        {
            BackColor = (FX64_Utility.LightBackground);
        }
        foreach (Control ctrl in this.Controls)
        {
            ctrl.ForeColor = color;
            if (backcolorStyle == FX64_LambdaSpectApplication.eBackColorStyle.eDark)
            {
                ctrl.BackColor = (FX64_Utility.DarkBackground);
            }
            else
            {
                ctrl.BackColor = (FX64_Utility.LightBackground);
            }
        }
        Invalidate();
    }

    public void InitializeLanguage()
    {
        // Only German swaps the label texts; any other language keeps the designer's English.
        if (FX64_Utility.Language == "Deutsch")
        {
            
            this.lblWidth.Text         = "Breite";
            this.lblHeight.Text        = "Höhe";
            
        }
    }
    public bool bSettingValues
    {
        get
        {
            return _bSettingValues;
        }
        set
        {
            _bSettingValues = value;
        }
    }
    /// <summary>
    /// Loads the image from the path, shows it and derives the pixel size from the current width;
    /// the height box is left as it is.
    /// </summary>
    public string SelectedImagePath
    {
        get
        {
            return selectedImagePath;
        }
        set
        {
            selectedImagePath = value;
            selectedImage     = Image.FromFile(selectedImagePath);
            DisplayImage(selectedImage,selectedImagePath);
            // The handler is detached so writing the pixel size does not recompute width and
            // height.
            numPixelSize.TextChanged -= new System.EventHandler(this.numPixelSize_TextChanged);
            // Width in cm times 10 gives mm, divided by image pixels: width 2 cm on a 400 px image
            // gives 20 / 400 = 0.05 mm.
            numPixelSize.Value        = txtWidth.Value * 10 / selectedImage.Width;
            numPixelSize.TextChanged += new System.EventHandler(this.numPixelSize_TextChanged);
        }
    }

    public event ralneDex.Templates.FX64_Template_ParamsChangedEventHandler ParamsChangedEventHandler;

    /// <summary>
    /// Press and release are subscribed here rather than in the constructor.
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);

        UserControlMouseUp += FX64_UserControlMouseUp;
        UserControlMouseDown += FX64_UserControlMouseDown;
    }

    void FX64_UserControlMouseDown(object sender, MouseEventArgs args)
    {
        // Remembers the box value at press so release can tell whether it changed.
        currentVal = (sender as FX64_Controls.FX64_NumericBox).Value;
    }

    double currentVal;
    void FX64_UserControlMouseUp(object sender, MouseEventArgs args)
    {
        // Raises a change only when the value differs from the one at press and passes the box's
        // own validation.
        if (currentVal != (sender as FX64_Controls.FX64_NumericBox).Value && (sender as FX64_Controls.FX64_NumericBox).validateNumericInput())
        {
            this.ParamsChangedEventHandler?.Invoke((sender as Control));
        }
    }

    /// <summary>
    /// Resets the boxes and the model together; the pixel size and any loaded image are not
    /// touched.
    /// </summary>
    public void ResetToDefault()
    {
        this.txtWidth.Value = this._modelWidth.Value = 2;
        this.txtHeight.Value = this._modelHeight.Value = 2;
    }
    /// <summary>
    /// Handles both the "..." button and a click on the preview panel.
    /// </summary>
    private void cmdImage_MouseDown(object sender, MouseEventArgs e)
    {
        OpenFileDialog openFileDialog = new OpenFileDialog();
        string fileType = "image files";
        string openFile = "Select Image";
        
        if (FX64_Utility.Language == "Deutsch")
        {
            fileType = "Bilddateien";
            openFile = "Bild auswählen";
        }

        openFileDialog.Filter     = fileType+ "|*.bmp;*.png;*.jpg;*.jpeg";
        openFileDialog.Title      = openFile;
        openFileDialog.Multiselect = false;

        if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
        {
            selectedImage      = Image.FromFile(openFileDialog.FileName);
            string imgPath     = openFileDialog.FileName;
            // Both handlers are detached so the derived values below do not trigger another
            // recompute; the width stays as typed.
            numPixelSize.TextChanged -= new System.EventHandler(this.numPixelSize_TextChanged);
            txtHeight.TextChanged -= new System.EventHandler(this.txtHeight_TextChanged);
            // Width 2 cm and a 400x300 image give pixel size 0.05 mm and height 300 * 0.05 / 10 =
            // 1.5 cm.
            numPixelSize.Value = txtWidth.Value * 10 / selectedImage.Width;
            txtHeight.Value  = selectedImage.Height*numPixelSize.Value/10;
            _modelHeight.Value = txtHeight.Value;
            // Only height is reported because width did not change.
            ParamsChangedEventHandler(txtHeight);


            // The part update runs only when the parent form's occurrence is a component
            // occurrence whose document is a part.
            if (((this.ParentForm as ralneDex.Controls.frmContentCenter).Occurrence as ComponentOccurrence) != null)
            {
                PartDocument partDoc = ((this.ParentForm as ralneDex.Controls.frmContentCenter).Occurrence.Definition.Document as PartDocument);
                if (partDoc != null)
                {

                    // The new image overwrites the file that this sketch image already references,
                    // so the part keeps pointing at the same path when the save works.
                    var sketchImage = partDoc.ComponentDefinition.Sketches["ImageLightsource"].SketchImages["SourceImage"];
                    imgPath = sketchImage.ReferencedFileDescriptor.FullFileName;
                    string deletePath = null;
                    // If saving over the old file fails, the old path is kept for deletion and the
                    // image is saved under a fresh name from GetNewName.
                    try
                    {
                        selectedImage.Save(imgPath);
                    }
                    catch (Exception err)
                    {
                        FX64_Utility.LogException(err);
                        deletePath        = imgPath;
                        imgPath           = GetNewName(imgPath);
                        selectedImage.Save(imgPath); 
                    }

                    // The picture is replaced inside a sketch edit; the part is updated first,
                    // then the assembly that holds the occurrence.
                    partDoc.ComponentDefinition.Sketches["ImageLightsource"].Edit();

                    FX64_Utility.ReplacePicture(sketchImage.ReferencedFileDescriptor, imgPath);
                    partDoc.ComponentDefinition.Sketches["ImageLightsource"].ExitEdit();
                    partDoc.Update();
                    (((this.ParentForm as ralneDex.Controls.frmContentCenter).Occurrence.Parent.Document) as AssemblyDocument).Update();

                    // The old file is deleted only after the sketch points to the new file, and a
                    // failed delete is just logged.
                    if (deletePath != null)
                    {
                        try
                        {
                            File.Delete(deletePath);
                        }
                        catch (Exception err)
                        {
                            FX64_Utility.LogException(err);
                        }
                        
                    }
                }

            }
            // SelectedImagePath reloads the image from imgPath, which is the sketch's file when a
            // part was updated, and recomputes the pixel size from the unchanged width.
            numPixelSize.TextChanged += new System.EventHandler(this.numPixelSize_TextChanged);
            SelectedImagePath = imgPath;
            txtHeight.TextChanged += new System.EventHandler(this.txtHeight_TextChanged);
        }
    }

    /// <summary>
    /// Builds a sibling file name with a "#" index in the same directory and with the same
    /// extension.
    /// </summary>
    internal static string GetNewName(string path)
    {
        string filename   = Path.GetFileNameWithoutExtension(path);
        string directory  = Path.GetDirectoryName(path);
        string extension  = Path.GetExtension(path);

        // Splits the name on "#" so a trailing numeric part can be treated as an index.
        string[] pathSplit = filename.Split(new string[] { "#" }, StringSplitOptions.None);

        if (FX64_Utility.IsNumeric(pathSplit.Last()))
        {
            string filenameNoIdx = "";
            // Rebuilds every part before the index, each followed by "#".
            for (int i = 0; i < pathSplit.Length-1; i++)
            {
                filenameNoIdx += pathSplit[i] + "#";
            }
            // The search restarts at 1 and returns the first free index, not the one after the
            // current: for "src#3.png" with only src#1.png present, the result is src#2.png.
            int idx = 1;
            while (File.Exists(directory + "\\" + filenameNoIdx + idx.ToString() + extension))
            {
                idx++;
            }

            return directory + "\\" + filenameNoIdx + idx.ToString() + extension;
        } else {
            // A name without a numeric tail gets "#1" with no existence check: "light.png" becomes
            // "light#1.png".
            return directory + "\\" + filename + "#1" + extension;
        }
    }
    
    private void DisplayImage(Image selectedImage, string selectedImagePath)
    {
        // The panel's Zoom layout fits the image into the fixed 180x180 preview.
        this.pnlImage.BackgroundImage = selectedImage;
        this.txtImgPath.Text = selectedImagePath;

    }
    private void txtHeight_TextChanged(object sender, EventArgs e)
    {
        // Skips changes made by the other handlers' own recomputation.
        if (bChanging)
            return;
        // Ignores changes during construction and values that fail validation.
        if (!bSettingValues && FX64_Utility.validateNumericInput(this.txtHeight, FX64_Utility.ForeColor))
        {
            // Without an image there is no aspect ratio, so only the height is stored and
            // reported.
            if (selectedImage == null)
            {
                this._modelHeight.Value = this.txtHeight.Value;
                try
                {
                    ParamsChangedEventHandler(txtHeight);
                }
                catch (Exception err)
                {
                    FX64_Utility.LogException(err);
                }
            } else
            {
                bChanging = true;
                try
                {
                // Height 1.5 cm on a 400x300 image gives pixel size 15 / 300 = 0.05 mm and width
                // 400 * 0.05 / 10 = 2 cm.
                this.numPixelSize.Value = (this.txtHeight.Value*10) / selectedImage.Height;
                this.txtWidth.Value     = selectedImage.Width * numPixelSize.Value/10;
                this._modelHeight.Value = this.txtHeight.Value;
                ParamsChangedEventHandler(txtHeight);
                this._modelWidth.Value = this.txtWidth.Value;
                ParamsChangedEventHandler(txtWidth);
                }
                finally
                {
                bChanging = false;
                }
            }

            
        }
    }

    /// <summary>
    /// Has no bSettingValues check, but does nothing until an image is loaded.
    /// </summary>
    private void numPixelSize_TextChanged(object sender, EventArgs e)
    {
        if (bChanging)
            return;
        if (selectedImage !=null && this.numPixelSize.validateNumericInput())
        {
            bChanging                          = true;
            try
            {
            // Pixel size 0.1 mm on a 400x300 image gives height 3 cm and width 4 cm.
            this.txtHeight.Value               = selectedImage.Height * numPixelSize.Value/10;
            this.txtWidth.Value                = selectedImage.Width  * numPixelSize.Value / 10;
            this._modelHeight.Value            = this.txtHeight.Value;
            ParamsChangedEventHandler(txtHeight);
            this._modelWidth.Value = this.txtWidth.Value;
            ParamsChangedEventHandler(txtWidth);
            }
            finally
            {
            bChanging = false;
            }

        }
    }

    /// <summary>
    /// Set while one handler writes the other boxes, so their TextChanged handlers return at once;
    /// it is reset in finally even when an event handler throws.
    /// </summary>
    bool bChanging = false;
    private void txtWidth_TextChanged(object sender, EventArgs e)
    {
        if (bChanging)
            return;
        // Ignores changes during construction and values that fail validation.
        if (!bSettingValues && FX64_Utility.validateNumericInput(this.txtWidth, FX64_Utility.ForeColor))
        {
            if (selectedImage == null)
            {
                // Without an image only the width is stored and reported.
                this._modelWidth.Value = this.txtWidth.Value;
                try
                {
                    ParamsChangedEventHandler(txtWidth);
                }
                catch (Exception err)
                {
                    FX64_Utility.LogException(err);
                }
            }
            else
            {
                bChanging = true;
                try
                {
                // Width 4 cm on a 400x300 image gives pixel size 40 / 400 = 0.1 mm and height 300
                // * 0.1 / 10 = 3 cm.
                this.numPixelSize.Value = (this.txtWidth.Value*10) / selectedImage.Width;
                this.txtHeight.Value = selectedImage.Height * numPixelSize.Value/10;
                this._modelHeight.Value = this.txtHeight.Value;
                ParamsChangedEventHandler(txtHeight);
                this._modelWidth.Value = this.txtWidth.Value;
                ParamsChangedEventHandler(txtWidth);
                }
                finally
                {
                bChanging = false;
                }
            }


        }
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        // Disposes the designer container, then lets the base class release the child controls.
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.txtWidth = new ralneDex.FX64_Controls.FX64_NumericBox(); 
        this.txtHeight = new ralneDex.FX64_Controls.FX64_NumericBox();
        this.pnlImage        = new System.Windows.Forms.Panel();
        this.cmdImage        = new System.Windows.Forms.Button();
        this.txtImgPath      = new System.Windows.Forms.TextBox();
        this.numPixelSize    = new ralneDex.FX64_Controls.FX64_NumericBox();
        this.label1          = new System.Windows.Forms.Label();
        this.label2          = new System.Windows.Forms.Label();
        this.lblWidth        = new System.Windows.Forms.Label();
        this.lblHeight       = new System.Windows.Forms.Label();
        label5               = new System.Windows.Forms.Label();
        label6               = new System.Windows.Forms.Label();
        SuspendLayout();
        // 
        // txtWidth
        // 
        this.txtWidth.BackColor = System.Drawing.Color.FromArgb(68, 68, 68);
        this.txtWidth.BorderStyle   = System.Windows.Forms.BorderStyle.FixedSingle;
        this.txtWidth.Font          = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.txtWidth.ForeColor     = System.Drawing.Color.FromArgb(160, 160, 160);
        this.txtWidth.IsInteger     = false;
        this.txtWidth.Location      = new System.Drawing.Point(88, 62);
        this.txtWidth.Margin        = new System.Windows.Forms.Padding(2, 3, 2, 3);
        this.txtWidth.MaxValue      = 0D;
        this.txtWidth.MinValue      = 0D;
        this.txtWidth.Name          = "txtWidth";
        this.txtWidth.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
        this.txtWidth.Precision     = 4;
        this.txtWidth.Size          = new System.Drawing.Size(40, 21);
        this.txtWidth.StaticColor   = false;
        this.txtWidth.TabIndex      = 2;
        this.txtWidth.Text          = "10000";
        this.txtWidth.TextAlign     = System.Windows.Forms.HorizontalAlignment.Right;
        this.txtWidth.UseMinMaxValue = false;
        this.txtWidth.Value         = 10000D;
        this.txtWidth.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
        this.txtWidth.TextChanged  += new System.EventHandler(this.txtWidth_TextChanged);
        // 
        // txtHeight
        // 
        this.txtHeight.BackColor = System.Drawing.Color.FromArgb(68, 68, 68);
        this.txtHeight.BorderStyle   = System.Windows.Forms.BorderStyle.FixedSingle;
        this.txtHeight.Font          = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.txtHeight.ForeColor     = System.Drawing.Color.FromArgb(160, 160, 160);
        this.txtHeight.IsInteger     = false;
        this.txtHeight.Location      = new System.Drawing.Point(88, 89);
        this.txtHeight.Margin        = new System.Windows.Forms.Padding(2, 3, 2, 3);
        this.txtHeight.MaxValue      = 0D;
        this.txtHeight.MinValue      = 0D;
        this.txtHeight.Name          = "txtHeight";
        this.txtHeight.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
        this.txtHeight.Precision     = 4;
        this.txtHeight.Size          = new System.Drawing.Size(40, 21);
        this.txtHeight.StaticColor   = false;
        this.txtHeight.TabIndex      = 22;
        this.txtHeight.Text          = "10000";
        this.txtHeight.TextAlign     = System.Windows.Forms.HorizontalAlignment.Right;
        this.txtHeight.UseMinMaxValue = false;
        this.txtHeight.Value         = 10000D;
        this.txtHeight.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
        this.txtHeight.TextChanged  += new System.EventHandler(this.txtHeight_TextChanged);
        // 
        // pnlImage
        // 
        this.pnlImage.BackColor           = System.Drawing.Color.Transparent;        
        this.pnlImage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
        this.pnlImage.BorderStyle           = System.Windows.Forms.BorderStyle.FixedSingle;
        this.pnlImage.Location        = new System.Drawing.Point(184, 33);
        this.pnlImage.Name            = "pnlImage";
        this.pnlImage.Size            = new System.Drawing.Size(180, 180);
        this.pnlImage.TabIndex        = 24;

        this.pnlImage.MouseDown += new System.Windows.Forms.MouseEventHandler(this.cmdImage_MouseDown);
        // 
        // cmdImage
        // 
        this.cmdImage.Location = new System.Drawing.Point(367, 4);
        this.cmdImage.Name     = "cmdImage";
        this.cmdImage.Size     = new System.Drawing.Size(24, 24);
        this.cmdImage.TabIndex = 25;
        this.cmdImage.Text     = "...";
        this.cmdImage.UseVisualStyleBackColor = true;
        this.cmdImage.MouseDown += new System.Windows.Forms.MouseEventHandler(this.cmdImage_MouseDown);
        // 
        // txtImgPath
        // 
        this.txtImgPath.BackColor   = System.Drawing.Color.FromArgb(68, 68, 68);
        this.txtImgPath.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.txtImgPath.Font        = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.txtImgPath.ForeColor   = System.Drawing.SystemColors.Control;
        this.txtImgPath.Location    = new System.Drawing.Point(14, 6);
        this.txtImgPath.Name        = "txtImgPath";
        this.txtImgPath.ReadOnly    = true;
        this.txtImgPath.Size        = new System.Drawing.Size(350, 21);
        this.txtImgPath.TabIndex    = 211;
        this.txtImgPath.Text        = "no file selected";
        // 
        // numPixelSize
        // 
        this.numPixelSize.BackColor = System.Drawing.Color.FromArgb(68, 68, 68);
        this.numPixelSize.BorderStyle   = System.Windows.Forms.BorderStyle.FixedSingle;
        this.numPixelSize.Font          = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.numPixelSize.ForeColor     = System.Drawing.Color.FromArgb(160, 160, 160);
        this.numPixelSize.IsInteger     = false;
        this.numPixelSize.Location      = new System.Drawing.Point(88, 35);
        this.numPixelSize.Margin        = new System.Windows.Forms.Padding(2, 3, 2, 3);
        this.numPixelSize.MaxValue      = 0D;
        this.numPixelSize.MinValue      = 0D;
        this.numPixelSize.Name          = "numPixelSize";
        this.numPixelSize.ParameterType = ralneDex.FX64_Controls.FX64_NumericBox.ParameterTypeEnum.Other;
        this.numPixelSize.Precision     = 4;
        this.numPixelSize.Size          = new System.Drawing.Size(40, 21);
        this.numPixelSize.StaticColor   = false;
        this.numPixelSize.TabIndex      = 212;
        this.numPixelSize.Text          = "1";
        this.numPixelSize.TextAlign     = System.Windows.Forms.HorizontalAlignment.Right;
        this.numPixelSize.UseMinMaxValue = false;
        this.numPixelSize.Value         = 1D;
        this.numPixelSize.ValueRestriction = ralneDex.FX64_Controls.FX64_NumericBox.NumberValidationEnum.PositiveNonZero;
        this.numPixelSize.TextChanged      += new System.EventHandler(this.numPixelSize_TextChanged);
        // 
        // label1
        // 
        this.label1.AutoSize        = true;
        this.label1.BackColor       = System.Drawing.Color.Transparent;
        this.label1.ForeColor       = System.Drawing.SystemColors.ButtonShadow;
        this.label1.Location        = new System.Drawing.Point(14, 36);
        this.label1.Name            = "label1";
        this.label1.Size            = new System.Drawing.Size(50, 13);
        this.label1.TabIndex        = 213;
        this.label1.Text            = "Pixel Size";
        // 
        // label2
        // 
        this.label2.AutoSize        = true;
        this.label2.BackColor       = System.Drawing.Color.Transparent;
        this.label2.ForeColor       = System.Drawing.SystemColors.ButtonShadow;
        this.label2.Location        = new System.Drawing.Point(130, 38);
        this.label2.Name            = "label2";
        this.label2.Size            = new System.Drawing.Size(25, 13);
        this.label2.TabIndex        = 214;
        this.label2.Text            = "mm";
        // 
        // lblWidth
        // 
        this.lblWidth.AutoSize  = true;
        this.lblWidth.BackColor = System.Drawing.Color.Transparent;
        this.lblWidth.ForeColor = System.Drawing.SystemColors.ButtonShadow;
        this.lblWidth.Location = new System.Drawing.Point(14, 63);
        this.lblWidth.Name     = "lblWidth";
        this.lblWidth.Size     = new System.Drawing.Size(36, 13);
        this.lblWidth.TabIndex = 215;
        this.lblWidth.Text     = "Width";
        // 
        // lblHeight
        // 
        this.lblHeight.AutoSize  = true;
        this.lblHeight.BackColor = System.Drawing.Color.Transparent;
        this.lblHeight.ForeColor = System.Drawing.SystemColors.ButtonShadow;
        this.lblHeight.Location = new System.Drawing.Point(14, 90);
        this.lblHeight.Name     = "lblHeight";
        this.lblHeight.Size     = new System.Drawing.Size(38, 13);
        this.lblHeight.TabIndex = 216;
        this.lblHeight.Text     = "Height";
        // 
        // label5
        // 
        this.label5.AutoSize  = true;
        this.label5.BackColor = System.Drawing.Color.Transparent;
        this.label5.ForeColor = System.Drawing.SystemColors.ButtonShadow;
        this.label5.Location  = new System.Drawing.Point(130, 65);
        this.label5.Name      = "label5";
        this.label5.Size      = new System.Drawing.Size(21, 13);
        this.label5.TabIndex  = 217;
        this.label5.Text      = "cm";
        // 
        // label6
        // 
        this.label6.AutoSize  = true;
        this.label6.BackColor = System.Drawing.Color.Transparent;
        this.label6.ForeColor = System.Drawing.SystemColors.ButtonShadow;
        this.label6.Location  = new System.Drawing.Point(130, 93);
        this.label6.Name      = "label6";
        this.label6.Size      = new System.Drawing.Size(21, 13);
        this.label6.TabIndex  = 218;
        this.label6.Text      = "cm";
        // 
        // FX64_ImageLightSource
        // 
        this.AutoScaleMode  = System.Windows.Forms.AutoScaleMode.None;
        this.Controls.Add(this.label6);
        this.Controls.Add(this.label5);
        this.Controls.Add(this.lblHeight);
        this.Controls.Add(this.lblWidth);
        this.Controls.Add(this.label2);
        this.Controls.Add(this.label1);
        this.Controls.Add(this.numPixelSize);
        this.Controls.Add(this.txtImgPath);
        this.Controls.Add(this.cmdImage);
        this.Controls.Add(this.pnlImage);
        this.Controls.Add(this.txtHeight);
        this.Controls.Add(this.txtWidth);
        this.DoubleBuffered = true;
        this.Font           = new System.Drawing.Font("Calibri", 8.25F);
        this.Margin         = new System.Windows.Forms.Padding(2, 3, 2, 3);
        this.MaximumSize    = new System.Drawing.Size(396, 220);
        this.Name           = "FX64_ImageLightSource";
        this.Size           = new System.Drawing.Size(396, 220);
        ResumeLayout(false);
        PerformLayout();
    }

    #endregion

    private System.ComponentModel.IContainer components;
    /// <summary>
    /// Going by the unit labels, width and height are in cm and the pixel size is in mm; these
    /// boxes are public, so other code can read them.
    /// </summary>
    public ralneDex.FX64_Controls.FX64_NumericBox txtWidth;
    public ralneDex.FX64_Controls.FX64_NumericBox txtHeight;
    private System.Windows.Forms.Panel pnlImage;
    private System.Windows.Forms.Button cmdImage;
    public System.Windows.Forms.TextBox txtImgPath;
    public ralneDex.FX64_Controls.FX64_NumericBox numPixelSize;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label lblWidth;
    private System.Windows.Forms.Label lblHeight;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.Label label6;
}
}
