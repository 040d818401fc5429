/*
 * Edits the width and height of a light source built from an image, keeping them in proportion to
 * the chosen image through a pixel size. Going by the unit labels, the pixel size is in mm per
 * pixel and the width and height are in cm, so pixel size = width × 10 / image width in pixels. A
 * change to width, height or pixel size makes its TextChanged handler recompute the other values
 * from the image dimensions, copy them into _modelWidth/_modelHeight and raise ov for each changed
 * box. Picking an image through the dialog rescales the height, writes the image over the file
 * referenced by the Inventor part's sketch image and refreshes the documents. bChanging stops the
 * handlers from re-entering each other, and bSettingValues silences the width and height handlers
 * during construction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Inventor;
using System.Linq;

namespace ralneDex
{
    [Serializable]
    public partial class FX64_ImageLightSource : FX64_Controls.FX64_UserControlMouseEvents, FX64_IControlParameters, FX64_IPresentationStyle, FX64_ILocalizable
    {
        #region ---------------------------- FIELDS & PROPERTIES ------------------------

        /// <summary>
        /// Event to be invoked when the parameters changed.
        /// </summary>
        private Templates.FX64_Template_ParamsChangedEventHandler ov;

        #region -------------- MODEL -----------------

        /// <summary>
        /// The plane width.
        /// </summary>
        private FX64_Parameter _modelWidth = new FX64_Parameter("width", 2);

        /// <summary>
        /// The plane height
        /// </summary>
        private FX64_Parameter _modelHeight = new FX64_Parameter("height", 2);

        #endregion --------------------------------


        #region -------------- INTERFACE REQUIREMENTS ------------

        /// <summary>
        /// The list of control parameters
        /// </summary>
        private List<FX64_Parameter> _controlParameters = new List<FX64_Parameter>();

        /// <summary>
        /// Returns/sets the parameters displayed by the interface.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<FX64_Parameter> ControlParameters
        {
            get
            {
                // Before returning the list, the getter copies the on-screen values into the two
                // model parameters, so callers see the current boxes even if no change handler
                // ran. The list holds the same parameter objects that the constructor added, so
                // updating them updates the list.
                _modelWidth.Value = txtWidth.Value;
                _modelHeight.Value = txtHeight.Value;
                return _controlParameters;
            }
            set
            {
                // Replacing the list does not stop the getter from writing to
                // _modelWidth/_modelHeight, but a replacement list need not contain those two
                // objects.
                _controlParameters = value;
            }
        }

        /// <summary>
        /// This property returns the currev value.
        /// </summary>
        private double currentVal;

        /// <summary>
        /// Stores if the controls have been completely initialized.
        /// </summary>
        private bool _bSettingValues;

        /// <summary>
        /// This property returns/sets the state of setting values to usercontrol.
        /// </summary>
        public bool bSettingValues
        {
            get { return _bSettingValues; }
            set { _bSettingValues = value; }
        }

        #endregion --------------------------------

        /// <summary>
        /// Stays null until an image is loaded through SelectedImagePath or the dialog. The width
        /// and height handlers use null to choose between editing each value on its own and editing
        /// both in proportion.
        /// </summary>
        internal Image selectedImage = null;

        public string SelectedImagePath
        {
            get
            {
                return selectedImagePath;
            }
            set
            {
                selectedImagePath = value;

                // set default image         
                selectedImage = Image.FromFile(selectedImagePath);
                // Image.FromFile throws if the path is missing or is not a readable image, so
                // nothing after it runs in that case.
                DisplayImage(selectedImage, selectedImagePath);

                // The pixel size handler is detached so that writing numPixelSize does not rescale
                // both boxes. Example: width 20 cm and an image 400 px wide give 200 / 400 = 0.5.
                // The height is left as it is here.
                numPixelSize.TextChanged -= numPixelSize_TextChanged;
                numPixelSize.Value = ((((double)txtWidth.Value * 10) / selectedImage.Width));
                numPixelSize.TextChanged += numPixelSize_TextChanged;
            }
        }
        private string selectedImagePath = "";
        /// <summary>
        /// Set while one handler writes into the other boxes, so that their TextChanged handlers
        /// return at once instead of recomputing back the other way.
        /// </summary>
        private bool bChanging = false;

        #endregion ---------------------------- -------------------------------------

        #region ---------------------------- CONSTRUCTORS -------------------------------

        /// <summary>
        /// Class constructor.
        /// </summary>
        public FX64_ImageLightSource()
        {
            // While this is true, txtWidth_TextChanged and txtHeight_TextChanged ignore the
            // default values written below, which replace the designer's 10000 with 2.
            this.bSettingValues = true;
            InitializeComponent();
            InitializeLanguage();
            SetStyleToControl();

            try
            {
                // Both parameters go into the list in width, height order, and the
                // ControlParameters getter keeps them in sync with the boxes.
                _controlParameters.Add(_modelWidth);
                _controlParameters.Add(_modelHeight);

                this.txtWidth.Value = _modelWidth.Value;
                this.txtHeight.Value = _modelHeight.Value;
            }
            catch
            {
                FX64_Utility.Log("Exception in FX64_Square > value initialization"); 
            }

            // From here on, edits to width and height reach the model and raise ov.
            this.bSettingValues = false;
        }

        #endregion ---------------------------- -------------------------------------

        #region ---------------------------- METHODS ------------------------------------

        #region -------------- STYLE TO CONTROL, LANGUAGE ------------

        /// <summary>
        /// Applies the current color style to the control and its child controls.
        /// </summary>
        public void SetStyleToControl()
        {
            // The colour and the dark or light style are read once and applied to this control,
            // its children and its background image.
            System.Drawing.Color foreColor = FX64_Utility.ForeColor;
            FX64_FenvoZaApplication.eBackColorStyle bgStyle = FX64_Utility.BackColorStyle;

            this.ForeColor = foreColor;
            if (bgStyle == FX64_FenvoZaApplication.eBackColorStyle.DarkBackColor)
            {
                this.BackColor = FX64_Utility.DarkBackground;
            }
            else
            {
                this.BackColor = FX64_Utility.LightBackground;
            }

            // Set style to all controls
            foreach (Control c in this.Controls)
            {
                // Only the direct children in this.Controls are restyled, so this also covers the
                // numeric boxes, the path box and the image panel.
                c.ForeColor = foreColor;
                if (bgStyle == FX64_FenvoZaApplication.eBackColorStyle.DarkBackColor)
                {
                    c.BackColor = FX64_Utility.DarkBackground;
                }
                else
                {
                    c.BackColor = FX64_Utility.LightBackground;
                }
            }

            if (bgStyle == FX64_FenvoZaApplication.eBackColorStyle.DarkBackColor)
            {
                this.BackgroundImage = Properties.Resources.blank;
            }
            else
            {
                this.BackgroundImage = Properties.Resources.blank_light;
            }

            // Forces a repaint so the new colours and background image show at once.
            this.Invalidate();
        }

        /// <summary>
        /// Sets the label texts for the current language.
        /// </summary>
        public void InitializeLanguage()
        {
            // Only "Deutsch" changes anything, and only the width and height labels; any other
            // language keeps the designer text.
            if (FX64_Utility.Language == "Deutsch")
            {
                lblWidth.Text = "Breite";
                lblHeight.Text = "Höhe";
            }
        }
        #endregion ------------------------------------------- 

        #region -------------- EVENT MARSHALLERS ----------

        /// <summary>
        /// Raised when the parameters have changed.
        /// </summary>
        public event Templates.FX64_Template_ParamsChangedEventHandler ParamsChangedEventHandler
        {
            add
            {
                // Lock-free subscribe: combine the handler with the current ov and publish the
                // result with CompareExchange. If another thread changed ov in the meantime,
                // CompareExchange returns that newer value, and the loop retries with it as the
                // comparand.
                Templates.FX64_Template_ParamsChangedEventHandler customHandler = this.ov;
                Templates.FX64_Template_ParamsChangedEventHandler comparand;

                do
                {
                    comparand = customHandler;
                    Templates.FX64_Template_ParamsChangedEventHandler newHandler = (Templates.FX64_Template_ParamsChangedEventHandler)Delegate.Combine(comparand, value);
                    customHandler = System.Threading.Interlocked.CompareExchange(ref this.ov, newHandler, comparand);
                }
                while (customHandler != comparand);
            }
            remove
            {
                // Same retry loop as add but with Delegate.Remove. Removing a handler that is not
                // subscribed leaves ov as it was.
                Templates.FX64_Template_ParamsChangedEventHandler customHandler = this.ov;
                Templates.FX64_Template_ParamsChangedEventHandler comparand;

                do
                {
                    comparand = customHandler;
                    Templates.FX64_Template_ParamsChangedEventHandler newHandler = (Templates.FX64_Template_ParamsChangedEventHandler)Delegate.Remove(comparand, value);
                    customHandler = System.Threading.Interlocked.CompareExchange(ref this.ov, newHandler, comparand);
                }
                while (customHandler != comparand);
            }
        }

        #endregion ------------------------------------

        /// <summary>
        /// Adds listeners to mouse down and up events of individual controls in usercontrol.
        /// This will allow to 
        /// register the mouse down events on controls which don't invoke mouse down by default,
        /// allow registering mouse up event for scroll bars only if they are moved.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            // The base class runs its load logic first; only then are the mouse handlers attached.
            base.OnLoad(e);

            // Adding event handlers, needed to handle click events on controls and usercontrol.
            this.UserControlMouseUp += FX64_UserControlMouseUp;
            this.UserControlMouseDown += FX64_UserControlMouseDown;
        }

        /// <summary>
        /// Gets the current value of the control.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void FX64_UserControlMouseDown(object sender, MouseEventArgs args)
        {
            // Stores the value at mouse down so mouse up can tell whether it changed. The cast
            // requires the sender to be an FX64_NumericBox and throws InvalidCastException
            // otherwise.
            currentVal = ((FX64_Controls.FX64_NumericBox)sender).Value;
        }

        /// <summary>
        /// If the value changed, it will invoke the events related to value change of the control 
        /// and update the value onto model.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void FX64_UserControlMouseUp(object sender, MouseEventArgs args)
        {
            // Raises ov with the box as argument only when the value differs from the one stored
            // at mouse down and the box validates. The model parameters are not written here, and
            // ?. skips the call when there are no subscribers.
            if (currentVal != ((FX64_Controls.FX64_NumericBox)sender).Value)
            {
                if (((FX64_Controls.FX64_NumericBox)sender).validateNumericInput())
                {
                    ov?.Invoke((Control)sender);
                }
            }
        }

        #region ---------------- SET VALUES ----------------

        /// <summary>
        /// Resets the control values to default.
        /// </summary>
        public void ResetToDefault()
        {
            // Each chained assignment writes 2 into the box and then the same value into the
            // matching model parameter.
            _modelWidth.Value = txtWidth.Value = 2;
            _modelHeight.Value = txtHeight.Value = 2;
        }

        #endregion ------------------------------------

        private void cmdImage_MouseDown(object sender, MouseEventArgs e)
        {
            // Wired in the designer to both the "..." button and the image panel, so clicking
            // either opens the dialog. Only one bmp, png, jpg or jpeg file can be picked, and the
            // filter and title are German when the language is Deutsch.
            OpenFileDialog open = new OpenFileDialog();
            string imageFileString = "image files";
            string titleString = "Select Image";

            if (FX64_Utility.Language == "Deutsch")
            {
                imageFileString = "Bilddateien" ;
                titleString = "Bild auswählen";
            }

            open.Filter = imageFileString + "|*.bmp;*.png;*.jpg;*.jpeg";
            open.Title = titleString;
            open.Multiselect = false;
            // A cancelled dialog changes nothing.
            if (open.ShowDialog() == DialogResult.OK)
            {
                selectedImage = Image.FromFile(open.FileName);
                string newImagePath = open.FileName;

                // Both TextChanged handlers are detached so that setting the pixel size and height
                // here does not re-enter the proportional recalculation. They are reattached only
                // at the end of the OK branch.
                numPixelSize.TextChanged -= numPixelSize_TextChanged;
                txtHeight.TextChanged -= txtHeight_TextChanged;
                // The width is kept, and the pixel size and height follow from the new image.
                // Example: width 20 cm and a 400×300 image give pixel size 0.5 and height 300 ×
                // 0.5 / 10 = 15 cm. Only the height goes to the model and to ov.
                numPixelSize.Value = ((((double)txtWidth.Value*10) / selectedImage.Width));
                txtHeight.Value = selectedImage.Height * numPixelSize.Value / 10;
                _modelHeight.Value = txtHeight.Value;
                ov.Invoke(txtHeight);

                // refresh image in current state
                if (((this.ParentForm as ralneDex.Controls.frmContentCenter).Occurrence) != null)
                {
                    // The as cast gives null when the occurrence's document is not a part, which
                    // skips the update.
                    Inventor.PartDocument partdoc = ((this.ParentForm as ralneDex.Controls.frmContentCenter).Occurrence.Definition.Document as Inventor.PartDocument);
                    if (partdoc != null)
                    {
                        // The part must have a sketch named "ImageLightsource" that holds a sketch
                        // image named "SourceImage". The chosen image is written to the file that
                        // sketch image already references, so newImagePath now points there.
                        SketchImage su = partdoc.ComponentDefinition.Sketches["ImageLightsource"].SketchImages["SourceImage"];
                        newImagePath = su.ReferencedFileDescriptor.FullFileName;
                        string oldImagePath = null;

                        // If saving over the referenced file fails, the image is saved under a
                        // free name from GetNewName, and the old path is kept so it can be deleted
                        // later.
                        try
                        {
                            selectedImage.Save(newImagePath);
                        }
                        catch
                        {
                            oldImagePath = newImagePath;
                            newImagePath = GetNewName(newImagePath);
                            selectedImage.Save(newImagePath);
                        }

                        // The reference is replaced between Edit and ExitEdit of the sketch, and
                        // the part and then the owning assembly are updated so the new image
                        // shows.
                        partdoc.ComponentDefinition.Sketches["ImageLightsource"].Edit();
                        su.ReferencedFileDescriptor.FileDescriptor.ReplaceReference(newImagePath);
                        partdoc.ComponentDefinition.Sketches["ImageLightsource"].ExitEdit();

                        partdoc.Update();
                        (((this.ParentForm as ralneDex.Controls.frmContentCenter).Occurrence).Parent.Document as AssemblyDocument).Update();

                        // The old file is deleted only after the sketch points at the new one, and
                        // any failure to delete it is ignored.
                        if (oldImagePath != null)
                        {
                            try
                            {
                                System.IO.File.Delete(oldImagePath);
                            }
                            catch
                            { }
                        }
                    }
                }
                
                // Setting SelectedImagePath reloads the image from this path, shows it, and
                // recomputes the pixel size with its own handler detach/reattach, so the pixel
                // size handler is attached once.
                numPixelSize.TextChanged += numPixelSize_TextChanged;
                SelectedImagePath = newImagePath;

                txtHeight.TextChanged += txtHeight_TextChanged;
            }
        }

        /// <summary>
        /// Builds a new file name in the same directory. If the text after the last '#' is numeric,
        /// every earlier piece is kept with its '#', and counters from 1 upward are tried until no
        /// such file exists. Example: "img#3.png" gives the first free one of img#1.png, img#2.png
        /// and so on, which can be lower than 3. "123.png" has no '#' but is numeric, so it yields
        /// "1.png" or the next free number. Any other name gets "#1" appended without an existence
        /// check.
        /// </summary>
        internal static string GetNewName(string path)
        {
            string fileNameOnly = System.IO.Path.GetFileNameWithoutExtension(path);
            string directory = System.IO.Path.GetDirectoryName(path);
            string extension = System.IO.Path.GetExtension(path);

            string[] splitNameList = fileNameOnly.Split('#');
            if (FX64_Utility.IsNumeric(splitNameList.Last()))
            {
                string newFileNameOnly = "";
                for(int i = 0; i < splitNameList.Length - 1; i++)
                {
                    newFileNameOnly += splitNameList[i] + "#";
                }
                int count = 1;
                while (true)
                {
                    if (System.IO.File.Exists(directory + "\\" + newFileNameOnly + count.ToString() + extension))
                    {
                        count = count + 1;
                    }
                    else
                    {
                        break;
                    }
                }
                return directory + "\\" + newFileNameOnly + count.ToString() + extension;
            }
            else
            {
                return directory + "\\" + fileNameOnly + "#1" + extension;
            }
        }

        #endregion ---------------------------- -------------------------------------

        /// <summary>
        /// The panel's Zoom layout from the designer scales the image to fit. The path box is
        /// read-only and only shows where the image came from.
        /// </summary>
        private void DisplayImage(Image selectedImage,string selectedImagePath)
        {
            pnlImage.BackgroundImage = selectedImage;
            txtImgPath.Text = selectedImagePath;
        }

        private void numPixelSize_TextChanged(object sender, EventArgs e)
        {
            // Returns when another handler is writing the boxes, which stops rescaling loops.
            if (bChanging == true) return;

            // Without an image or with invalid input, the pixel size is not applied. Otherwise
            // both sizes follow it: pixel size 0.5 with a 400×300 image gives width 20 cm and
            // height 15 cm.
            if (selectedImage != null && numPixelSize.validateNumericInput())
            {
                // bChanging stays true while the boxes are written, so their handlers return.
                // finally clears it even if an ov subscriber throws.
                bChanging = true;
                try
                {
                txtHeight.Value = (selectedImage.Height * numPixelSize.Value / 10);
                txtWidth.Value = (selectedImage.Width * numPixelSize.Value / 10);

                _modelHeight.Value = txtHeight.Value;
                ov.Invoke(txtHeight);
                _modelWidth.Value = txtWidth.Value;
                ov.Invoke(txtWidth);
                }
                finally
                {
                bChanging = false;
                }
            }
        }

        private void txtWidth_TextChanged(object sender, EventArgs e)
        {
            if (bChanging == true) return;

            if (!bSettingValues)
            {
                // Nothing happens until the typed text validates as a number.
                if (FX64_Utility.validateNumericInput((System.Windows.Forms.TextBox)txtWidth, FX64_Utility.ForeColor))
                {
                    // Without an image the width is independent. Any exception from ov is
                    // swallowed, including the NullReferenceException raised when ov has no
                    // subscribers.
                    if (selectedImage == null) 
                    {
                        _modelWidth.Value = txtWidth.Value;

                        // invoke changed event. If template listens to it, then invoke template's changed event.
                        try
                        {
                            ov((Control)txtWidth);
                        }
                        catch 
                        { }
                    }
                    else
                    {
                        bChanging = true;
                        try
                        {
                        // With an image, the width sets the pixel size and the height follows from
                        // it. Example: width 30 cm and a 400×300 image give pixel size 0.75 and
                        // height 22.5 cm. The height is raised before the width, and exceptions
                        // from ov are not caught here.
                        numPixelSize.Value = (((double)txtWidth.Value * 10) / selectedImage.Width);

                        txtHeight.Value = (selectedImage.Height * numPixelSize.Value / 10);
                        _modelHeight.Value = txtHeight.Value;
                        ov((Control)txtHeight);

                        _modelWidth.Value = txtWidth.Value;
                        ov((Control)txtWidth);
                        }
                        finally
                        {
                        bChanging = false;
                        }
                    }
                }
            }
        }

        private void txtHeight_TextChanged(object sender, EventArgs e)
        {
            if (bChanging == true) return;

            if (!bSettingValues)
            {
                if (FX64_Utility.validateNumericInput((System.Windows.Forms.TextBox)txtHeight, FX64_Utility.ForeColor))
                {
                    // Without an image the height is independent and goes to the model alone.
                    // Exceptions from ov are swallowed as for width.
                    if (selectedImage == null)
                    {
                        _modelHeight.Value = txtHeight.Value;

                        // invoke changed event. If template listens to it, then invoke template's changed event.
                        try
                        {
                            ov((Control)txtHeight);
                        }
                        catch
                        { }
                    }
                    else
                    {
                        bChanging = true;
                        try
                        {
                        // The mirror of the width case, driven by the image height. Example:
                        // height 15 cm and a 400×300 image give pixel size 0.5 and width 400 × 0.5
                        // / 10 = 20 cm. Writing numPixelSize does not rescale again because
                        // bChanging is set.
                        numPixelSize.Value = (((double)txtHeight.Value * 10) / selectedImage.Height);
                        txtWidth.Value = (selectedImage.Width * numPixelSize.Value / 10);
                        
                        _modelHeight.Value = txtHeight.Value;
                        ov((Control)txtHeight);

                        _modelWidth.Value = txtWidth.Value;
                        ov((Control)txtWidth);
                        }
                        finally
                        {
                        bChanging = false;
                        }
                    }
                }
            }
        }
    }
}
