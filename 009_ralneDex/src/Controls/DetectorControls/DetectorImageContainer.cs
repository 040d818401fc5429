/*
 * Displays a detector image with a movable crosshair, draws intensity profiles along the
 * crosshair's row and column, and reports model coordinates and intensity or flux under the image.
 * SetImage stores the extents and maximum value, converts the bitmap into an 8-bit grid in
 * baseImageData, maps it through a 256-entry color table when monochrome, and then calls
 * UpdateSideBarsAndAxis. Mouse events on picDisplay call UpdateSideBarsAndAxis again, which draws
 * the crosshair on a copy of coloredImage, reads the row and column values and redraws both side
 * bitmaps. While the check box is on, the crosshair point is also drawn as a red cross in the
 * active Inventor assembly, using client graphics that InitInventorGraphics creates and
 * ClearInventorCoords deletes.
 */
using ralneDex.Classes;
using ralneDex.Classes.FX64_Bitmap;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ralneDex.Controls.DetectorControls
{
    public class DetectorImageContainer : UserControl
    {
        #region Global Variables

        private double totalFlux;
        private double maxFlux;
        private double minFlux;
        /// <summary>
        /// When false, SetImage shows the bitmap unchanged and UpdateSideBarsAndAxis returns at
        /// once, so there is no crosshair, profile or readout.
        /// </summary>
        private bool showSideBars = true;

        private System.ComponentModel.IContainer components;

        internal System.Windows.Forms.PictureBox picHorizontal;
        internal System.Windows.Forms.PictureBox picVertical;
        internal System.Windows.Forms.PictureBox picDisplay;
        private System.Windows.Forms.Label lblCoords;
        internal System.Windows.Forms.CheckBox chkShowInventor;

        private RotatedLabel lblFlux;
        private RotatedLabel lblTotalFluxValue;
        private RotatedLabel lblMaxFluxValue;
        private RotatedLabel lblMaxFlux;
        private RotatedLabel lblMinFluxValue;
        private RotatedLabel lblMinFlux;
        private RotatedLabel lblMaxFluxValueVertical;
        private RotatedLabel lblMaxFluxVertical;
        private RotatedLabel lblMinFluxValueVertical;
        private RotatedLabel lblMinFluxVertical;

        ToolTip tt = new ToolTip();


        /// <summary>
        /// Indexed [x, y] and filled by GetBitmapValues. It feeds the color map, the side profiles
        /// and GetIntensity.
        /// </summary>
        byte[,] baseImageData;   // Monochrome values
        /// <summary>
        /// Never drawn on directly: DrawCrossHairs copies it on every update, so the crosshair from
        /// the previous position never builds up.
        /// </summary>
        Bitmap coloredImage;     // Colored image
        /// <summary>
        /// Holds 256 entries, one per possible byte in baseImageData.
        /// </summary>
        Color[] OverlayValues;   // Overlay color values
        int imageWidth;
        int imageHeight;
        /// <summary>
        /// Start, VectorX and VectorY map pixels to model space. The distance from Start to End
        /// sets the size of the cross drawn in Inventor.
        /// </summary>
        FX64_DetectorExtents Extents;        // Size of the detector coordinates
        /// <summary>
        /// Full-scale value that a byte of 256 would reach in GetIntensity.
        /// </summary>
        double MaxValue;
        byte[] lineValuesHorizontal;
        byte[] lineValuesVertical;
        Bitmap bmpHorizontal;
        Bitmap bmpVertical;
        /// <summary>
        /// The bitmap currently shown in picDisplay. It is disposed only after its replacement has
        /// been assigned.
        /// </summary>
        Bitmap crossHairImage;

        //Inventor Graphics
        Inventor.GraphicsDataSets oDS = null;
        /// <summary>
        /// These Inventor objects are created together by InitInventorGraphics and deleted together
        /// by ClearInventorCoords. oDS being null marks the "not created" state.
        /// </summary>
        Inventor.GraphicsCoordinateSet oCS = null;
        /// <summary>
        /// Once filled, holds 18 doubles: six points of three coordinates each.
        /// </summary>
        double[] PointCoords = null;
        Inventor.ClientGraphics oCG = null;
        Inventor.GraphicsNode oLN = null;
        Inventor.LineGraphics oLG = null;
        Inventor.GraphicsColorSet oColS = null;

        /// <summary>
        /// Shared scratch fields that each call to UpdateSidePanels overwrites.
        /// </summary>
        Graphics g;
        List<Point> points;
        #endregion
        #region Constructor/Destructor

        public DetectorImageContainer()
        {
            InitializeComponent();
        }

        //Gets or sets Minimum Flux property
        public double MinFlux
        {
            get { return minFlux; }
            // Updates both the horizontal and the rotated label in one assignment.
            set { minFlux = value; lblMinFluxValue.Text = lblMinFluxValueVertical.RotatedText = minFlux.ToString(); }
        }

        //Gets or sets Maximum Flux property
        public double MaxFlux
        {
            get { return maxFlux; }
            // A nonzero value also switches the readout in DrawCrossHairs from raw intensity to
            // flux.
            set { maxFlux = value; lblMaxFluxValue.Text = lblMaxFluxValueVertical.RotatedText = maxFlux.ToString(); }
        }

        //Gets or sets Total Flux property
        public double TotalFlux
        {
            get { return totalFlux; }
            set { totalFlux = value; lblTotalFluxValue.Text = totalFlux.ToString(); }
        }

        public int ImageContainerWidth
        {
            // Reports the picture box size, not the size of the loaded image.
            get { return picDisplay.Width; }
        }

        public int ImageContainerHeight
        {
            get { return picDisplay.Height; }
        }

        #endregion

        #region Methods

        //Sets the image to displayed on Image Control
        public void SetImage(Bitmap image, FX64_DetectorExtents Extents, double MaxValue, bool bIsMonochrome = true, Bitmap gradientOverlay = null, bool showSideBars = true)
        {
            // Stored before the null check, so these values persist even when the image is
            // cleared.
            this.Extents = Extents;
            this.MaxValue = MaxValue;

            this.showSideBars = showSideBars;
            
            // A null image clears all three boxes. Only the main image is disposed.
            if (image == null)
            {
                picDisplay.Image?.Dispose();
                picDisplay.Image = null;
                picVertical.Image = null;
                picHorizontal.Image = null;
            }
            else
            {
                this.imageWidth = image.Width;
                this.imageHeight = image.Height;
                // Allocated even when side bars are off. In that case it stays all zero.
                baseImageData = new byte[image.Width, image.Height];
                
                // Without side bars, no color map is applied and no crosshair is drawn.
                if(!showSideBars)
                {
                    picVertical.Image = null;
                    picHorizontal.Image = null;
                    picDisplay.Image = image;

                    return;
                }

                //If image to be displayed is monochrome
                if (bIsMonochrome)
                {
                    //Get monochrome values (0-255)
                    GetBitmapValues(image, ref baseImageData);
                    // The color table is rebuilt on every call, so a different gradient takes
                    // effect immediately.
                    GetOverlayValues(gradientOverlay, ref OverlayValues);

                    //Overlay gradient color scheme in monochrome image
                    this.OverlayColorMap(baseImageData, OverlayValues, ref coloredImage);

                    //Display image on Display Control
                    picDisplay.Image = coloredImage;

                    //Update crosshair, and side bars
                    UpdateSideBarsAndAxis(image.Width / 2, image.Height / 2);
                }
                else
                {
                    // For color input, coloredImage is the caller's bitmap itself. Crosshair
                    // drawing still works on a copy of it.
                    GetBitmapValues(image, ref baseImageData, false);

                    //Display image on Display Control
                    picDisplay.Image = coloredImage = image;

                    //Update crosshair, and side bars
                    UpdateSideBarsAndAxis(image.Width / 2, image.Height / 2);
                }

                
            }
        }

        /// <summary>
        /// Monochrome input reads only the red channel, which gives 0–255 directly for gray pixels.
        /// Other input uses R+G+B rescaled so that the brightest pixel maps to 255.
        /// </summary>
        private void GetBitmapValues(Bitmap image, ref byte[,] baseImageData, bool bIsMonochrome = true)
        {
            //If image to be displayed is monochrome
            if (bIsMonochrome)
            {
                //Get monochrome values (0-255) from base image
                for (int XCoord = 0; XCoord < image.Width; XCoord++)
                {
                    for (int YCoord = 0; YCoord < image.Height; YCoord++)
                    {
                        baseImageData[XCoord, YCoord] = image.GetPixel(XCoord, YCoord).R;
                    }
                }
            }
            else
            {
                //Find maximum pixel value
                int MaxPixelValue = 0;
                for (int XCoord = 0; XCoord < image.Width; XCoord++)
                {
                    for (int YCoord = 0; YCoord < image.Height; YCoord++)
                    {
                        Color PixelColor = image.GetPixel(XCoord, YCoord);
                        // The sum ranges from 0 to 765, so it is tracked as an int rather than a
                        // byte.
                        if (PixelColor.R + PixelColor.G + PixelColor.B > MaxPixelValue)
                            MaxPixelValue = PixelColor.R + PixelColor.G + PixelColor.B;
                    }
                }

                // Get conversion factor to get the real color values
                double ColorConversionfactor = MaxPixelValue == 0 ? 0 : 256.0 / MaxPixelValue;

                for (int XCoord = 0; XCoord < image.Width; XCoord++)
                {
                    for (int YCoord = 0; YCoord < image.Height; YCoord++)
                    {
                        Color PixelColor = image.GetPixel(XCoord, YCoord);
                        int PixelValue = PixelColor.R + PixelColor.G + PixelColor.B;

                        // Example: with a maximum sum of 510 the factor is 256/510. A pixel
                        // summing to 255 gives 128, while the brightest pixel gives 256 and is
                        // clamped to 255. An all-black image gives a factor of 0 and all zeros.
                        baseImageData[XCoord, YCoord] = PixelValue * ColorConversionfactor > 255 ? (byte)255 : Convert.ToByte(PixelValue * ColorConversionfactor);
                    }
                }
            }
        }

        /// <summary>
        /// X and Y are picDisplay client coordinates and are used directly as image pixels. They
        /// match because the designer leaves the box's default size mode, which draws the image
        /// unscaled at the top-left corner.
        /// </summary>
        private void UpdateSideBarsAndAxis(int X, int Y)
        {
            //Check if display image is defined
            if (picDisplay.Image == null || !showSideBars)
                return;

            //Initialize line values for sidebars
            lineValuesHorizontal = new byte[imageWidth];
            // Recreated on every call, sized to the current image.
            lineValuesVertical = new byte[imageHeight];

            //Check if mouse pointer coordinates are valid ones
            if (X <= picDisplay.ClientRectangle.Left || X >= picDisplay.ClientRectangle.Right || Y >= picDisplay.ClientRectangle.Bottom || Y <= picDisplay.ClientRectangle.Top)
            {
               //By default mouse pointer is at the center of the image
               X = imageWidth / 2;
               Y = imageHeight / 2;
            }

            DrawCrossHairs(coloredImage, X, Y); ;

            GetLineValues(baseImageData, X, Y, ref lineValuesHorizontal, ref lineValuesVertical);

            UpdateSidePanels(ref bmpHorizontal, ref bmpVertical, ref lineValuesHorizontal, ref lineValuesVertical);              
        }

        /// <summary>
        /// Inverts row Y and column X on a fresh copy of coloredImage. The column skips i == Y so
        /// the intersection pixel is inverted once; inverting it twice would restore its original
        /// color.
        /// </summary>
        private void DrawCrossHairs(Bitmap coloredImage, int X, int Y)
        {
            Bitmap previousCrossHairImage = crossHairImage;
            crossHairImage = new Bitmap(coloredImage);

            //Draw crosshairs
            for (int i = 0; i < Math.Max(imageWidth, imageHeight); i++)
            {
                // Each line is drawn only when its fixed coordinate lies inside the image. For
                // example, a Y beyond the image height draws no row but still draws the column.
                if (imageWidth > i && imageHeight > Y) crossHairImage.SetPixel(i, Y, DetectorImageContainer.GetXORColor(crossHairImage.GetPixel(i, Y)));
                if (i != Y && imageHeight > i && imageWidth > X) crossHairImage.SetPixel(X, i, DetectorImageContainer.GetXORColor(crossHairImage.GetPixel(X, i)));
            }

                
            double[] modelCoords = GetModelCoords(X, Y);

            // Invoke runs the Inventor update on the control's thread. Before the handle exists,
            // for example during an early SetImage, Inventor is not updated.
            if (this.IsHandleCreated)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    // Each arm of the cross is one tenth of the Start-to-End distance. Example: a
                    // distance of 50 gives arms of 5 on each side of the point.
                    this.ShowCoordsInInventor(modelCoords, (FX64_Math.GetVectorLength(FX64_Math.VectorTo(this.Extents.Start.ToArray(), this.Extents.End.ToArray())) / 10.0));
                }));
            }

            double iValue = GetIntensity(X, Y);
            string strIntensity = "Intensity: " + iValue;
            // With MaxFlux at 0 the label shows the raw intensity, prefixed with "Intensity".
            if (MaxFlux != 0)
            {
                // When a flux range is set, the intensity as a fraction of MaxValue is mapped
                // linearly into it. For example, with MinFlux 2, MaxFlux 10 and half of MaxValue,
                // the result is 6.
                iValue = MinFlux + (MaxFlux - MinFlux) * (MaxValue != 0 ? iValue / MaxValue : 0);
                strIntensity = "Flux: " + iValue;
            }

            // Model coordinates are rounded to three decimals for display only.
            lblCoords.Text = "Model: X: " + Math.Round(modelCoords[0], 3) + " Y: " + Math.Round(modelCoords[1], 3) + " Z: " + Math.Round(modelCoords[2], 3) + Environment.NewLine + strIntensity;


            // The new image is assigned before the old one is disposed, so the box never holds a
            // disposed bitmap.
            picDisplay.Image = crossHairImage;
            previousCrossHairImage?.Dispose();
            picDisplay.Invalidate();
        }

        /// <summary>
        /// Acts on the active document cast to an assembly. The data set and client graphics are
        /// built only once, until ClearInventorCoords sets oDS back to null.
        /// </summary>
        private void InitInventorGraphics()
        {
            //Initialize 3d coords for detector interactions in Inventor
            if (oDS == null)
            {
                oDS = (FX64_Utility.InvApp.ActiveDocument as Inventor.AssemblyDocument).GraphicsDataSetsCollection.AddNonTransacting("DetectorInteractionGraphicsSet");

                oCG = (FX64_Utility.InvApp.ActiveDocument as Inventor.AssemblyDocument).ComponentDefinition.ClientGraphicsCollection.AddNonTransacting("DetectorInteractionGraphicsSet");

                //Needed
                PointCoords = new double[0];

                // The coordinate set starts empty and receives real points in
                // ShowCoordsInInventor.
                oCS = oDS.CreateCoordinateSet(1);
                oCS.PutCoordinates(ref PointCoords);

                oLN = oCG.AddNode(1);
                oLG = oLN.AddLineGraphics();
                oLG.CoordinateSet = oCS;

                // Color index 1 is set to red and applies to the whole line graphic.
                oColS = oDS.CreateColorSet(2);
                oColS.Add(1, 255, 0, 0);
                oLG.ColorSet = oColS;
                oLG.BurnThrough = true;
            }            
        }

        /// <summary>
        /// Builds six points: pairs at plus and minus lineLength along model X, then Y, then Z, all
        /// centred on modelCoords. oCS exists only after the check box has run
        /// InitInventorGraphics. Any failure is logged and shown to the user.
        /// </summary>
        private void ShowCoordsInInventor(double[] modelCoords, double lineLength)
        {
            if (!chkShowInventor.Checked)
                return;

            try
            {
                PointCoords = new double[] { modelCoords[0] + lineLength, modelCoords[1], modelCoords[2], 
                    modelCoords[0] - lineLength, modelCoords[1], modelCoords[2], 
                    modelCoords[0], modelCoords[1] + lineLength, modelCoords[2],
                    modelCoords[0], modelCoords[1] - lineLength, modelCoords[2],
                    modelCoords[0], modelCoords[1], modelCoords[2] + lineLength,
                    modelCoords[0], modelCoords[1], modelCoords[2] - lineLength};

                oCS.PutCoordinates(ref PointCoords);
                FX64_Utility.InvApp.ActiveView.Update();
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
                MessageBox.Show(ex.ToString());
            }
      }

        /// <summary>
        /// Deletes the child graphics before their containers and nulls each reference, so repeated
        /// calls only refresh the view. A failed view refresh is logged but not shown.
        /// </summary>
        public void ClearInventorCoords()
        {
            //Clear intenventor coords
            if (oLG != null)
            {
                oLG.Delete();
                oLG = null;
            }

            if (oLN != null)
            {
                // The node is hidden before it is deleted.
                oLN.Visible = false;
                oLN.Delete();
                oLN = null;
            }
            
            if (oCS != null)
            {
                oCS.Delete();
                oCS = null;
            }

            if (oColS != null)
            {
                oColS.Delete();
                oColS = null;
            }

            if (oDS != null)
            {
                oDS.Delete();
                oDS = null;
            }

            PointCoords = null;

            if (oCG != null)
            {
                oCG.Delete();
                oCG = null;
            }

            try
            {
                FX64_Utility.InvApp.ActiveView.Update();
            }
            catch (Exception ex)
            {
                FX64_Utility.LogException(ex);
            }
        }

        /// <summary>
        /// Returns Start plus VectorX scaled by X/imageWidth plus VectorY scaled by Y/imageHeight.
        /// Example: a VectorX of length 20, an image width of 200 and X = 50 move 5 units along
        /// VectorX.
        /// </summary>
        private double[] GetModelCoords(int X, int Y)
        {
            return FX64_Math.TranslatePoint(FX64_Math.TranslatePoint(Extents.Start.ToArray(), FX64_Math.SetVectorLength(Extents.VectorX.ToArray(), FX64_Math.GetVectorLength(Extents.VectorX.ToArray()) * X / imageWidth)), FX64_Math.SetVectorLength(Extents.VectorY.ToArray(), FX64_Math.GetVectorLength(Extents.VectorY.ToArray()) * Y / imageHeight));
        }

        /// <summary>
        /// The lower bounds are strict, so row 0 and column 0 read as 0. Example: byte 128 with a
        /// MaxValue of 1000 gives 500, and the largest byte, 255, gives 255/256 of MaxValue.
        /// </summary>
        private double GetIntensity(int X, int Y)
        {
            if (0 < X && X < imageWidth && 0 < Y && Y < imageHeight)
                return (((double)baseImageData[X, Y]) / 256d) * MaxValue; //Show raw pixel values
            else
                return 0;
        }

        /// <summary>
        /// Fills the horizontal array from row Y and the vertical array from column X. A row or
        /// column outside the image gives zeros.
        /// </summary>
        private void GetLineValues(byte[,] baseImageData, int X, int Y, ref byte[] lineValuesHorizontal, ref byte[] lineValuesVertical)
        {
            for (int i = 0; i < Math.Max(imageWidth, imageHeight); i++)
            {
                if (i < imageWidth) lineValuesHorizontal[i] = (imageHeight > Y) ? baseImageData[i, Y] : (byte)0;
                if (i < imageHeight) lineValuesVertical[i] = (imageWidth > X) ? baseImageData[X, i] : (byte)0;
            }
        }

        private void UpdateSidePanels(ref Bitmap bmpHorizontal, ref Bitmap bmpVertical, ref byte[] lineValuesHorizontal, ref byte[] lineValuesVertical)
        {
            // The profile bitmaps are created at the current image size, recreated when that size
            // changes, and are otherwise redrawn in place.
            if (bmpHorizontal == null || bmpHorizontal.Width != imageWidth)
            {
                bmpHorizontal?.Dispose();
                bmpHorizontal = new Bitmap(imageWidth, 100);
            }

            if (bmpVertical == null || bmpVertical.Height != imageHeight)
            {
                bmpVertical?.Dispose();
                bmpVertical = new Bitmap(100, imageHeight);
            }

            g = Graphics.FromImage(bmpHorizontal);

            // Both panels use this one brush, chosen by the current dark or light style.
            SolidBrush brushBackColor = new SolidBrush(FX64_Utility.BackColorStyle == FX64_Utility.BackColorStyles.Dark ? FX64_Utility.DarkBackground : FX64_Utility.LightBackground);
            g.FillRectangle(brushBackColor, new Rectangle(new Point(0, 0), new Size(imageWidth, 100)));

            points = new List<Point>();

            for (int i = 0; i < lineValuesHorizontal.Length; i++)
                points.Add(new Point(i, Math.Abs(100 - (int)((double)lineValuesHorizontal[i] / 2.56))));

            g.DrawLines(new Pen(FX64_Utility.ForeColor), points.ToArray());

            picHorizontal.Image = bmpHorizontal;


            g = Graphics.FromImage(bmpVertical);
            g.FillRectangle(brushBackColor, new Rectangle(new Point(0, 0), new Size(100, imageHeight)));

            points = new List<Point>();

            for (int i = 0; i < lineValuesVertical.Length; i++)
                points.Add(new Point(Math.Abs(100 - (int)((double)lineValuesVertical[i] / 2.56)), i));

            g.DrawLines(new Pen(FX64_Utility.ForeColor), points.ToArray());

            picVertical.Image = bmpVertical;
        }

        /// <summary>
        /// Each byte of baseImageData indexes OverlayValues directly, so the table must hold 256
        /// entries.
        /// </summary>
        private void OverlayColorMap(byte[,] baseImageData, Color[] OverlayValues, ref Bitmap coloredImage)
        {
            // A new bitmap of the current image size is allocated on each call.
            coloredImage = new Bitmap(imageWidth, imageHeight);

            for (int i = 0; i < imageWidth; i++)
            {
                for (int j = 0; j < imageHeight; j++)
                {
                    coloredImage.SetPixel(i, j, OverlayValues[baseImageData[i, j]]);
                }
            }
        }

        /// <summary>
        /// Inverts each channel and forces full opacity. Applying it twice gives back any opaque
        /// color.
        /// </summary>
        static Color GetXORColor(Color color)
        {
            return Color.FromArgb(255, 255 - color.R, 255 - color.G, 255 - color.B);
        }

        /// <summary>
        /// Without a gradient, the table is a gray ramp. With one, it reads column 0 from the
        /// bottom up: value 0 takes pixel row 255 and value 255 takes row 0, so the gradient must
        /// be at least 256 pixels tall.
        /// </summary>
        static void GetOverlayValues(Bitmap gradientOverlay, ref Color[] OverlayValues)
        {
            OverlayValues = new Color[256];
            for (int i = 0; i < 256; i++)
            {
                if (gradientOverlay == null)
                    OverlayValues[i] = Color.FromArgb(255, i, i, i);
                else
                    OverlayValues[i] = gradientOverlay.GetPixel(0, 255 - i);
            }
        }

        private void picDisplay_MouseEnter(object sender, EventArgs e)
        {
            // The cursor position is read directly rather than from event arguments.
            UpdateSideBarsAndAxis(picDisplay.PointToClient(Cursor.Position).X, picDisplay.PointToClient(Cursor.Position).Y);
        }

        private void picDisplay_MouseLeave(object sender, EventArgs e)
        {
            // On leave the cursor is outside the box, so the bounds check puts the crosshair back
            // at the image center.
            UpdateSideBarsAndAxis(picDisplay.PointToClient(Cursor.Position).X, picDisplay.PointToClient(Cursor.Position).Y);
        }

        private void picDisplay_MouseMove(object sender, MouseEventArgs e)
        {
            // Each move rebuilds the crosshair copy and both profile panels.
            UpdateSideBarsAndAxis(picDisplay.PointToClient(Cursor.Position).X, picDisplay.PointToClient(Cursor.Position).Y);
        }

        private void chkShowInventor_CheckedChanged(object sender, EventArgs e)
        {
            // Checking builds the Inventor graphics, and unchecking deletes them, so the next
            // check starts from a new set.
            if (chkShowInventor.Checked)
            {
                InitInventorGraphics();
            }
            else
            {
                ClearInventorCoords();
            }
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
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
            picHorizontal = new PictureBox();
            picVertical = new PictureBox();
            picDisplay = new PictureBox();
            lblCoords = new Label();
            chkShowInventor = new CheckBox();
            lblMinFluxValueVertical = new RotatedLabel();
            lblMinFluxVertical = new RotatedLabel();
            lblMaxFluxValueVertical = new RotatedLabel();
            lblMaxFluxVertical = new RotatedLabel();
            lblMinFluxValue = new RotatedLabel();
            lblMinFlux = new RotatedLabel();
            lblMaxFluxValue = new RotatedLabel();
            lblMaxFlux = new RotatedLabel();
            lblTotalFluxValue = new RotatedLabel();
            lblFlux = new RotatedLabel();
            ((System.ComponentModel.ISupportInitialize)picHorizontal).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picVertical).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picDisplay).BeginInit();
            SuspendLayout();
            // 
            // picHorizontal
            // 
            picHorizontal.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            picHorizontal.BackColor = Color.Black;
            picHorizontal.BorderStyle = BorderStyle.FixedSingle;
            picHorizontal.ImeMode = ImeMode.NoControl;
            picHorizontal.Location = new Point(16, 385);
            picHorizontal.Name = "picHorizontal";
            picHorizontal.Size = new Size(339, 100);
            picHorizontal.TabIndex = 224;
            picHorizontal.TabStop = false;
            // 
            // picVertical
            // 
            picVertical.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            picVertical.BackColor = Color.Black;
            picVertical.BorderStyle = BorderStyle.FixedSingle;
            picVertical.ImeMode = ImeMode.NoControl;
            picVertical.Location = new Point(380, 27);
            picVertical.Name = "picVertical";
            picVertical.Size = new Size(100, 335);
            picVertical.TabIndex = 223;
            picVertical.TabStop = false;
            // 
            // picDisplay
            // 
            picDisplay.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            picDisplay.BackColor = Color.Black;
            picDisplay.BorderStyle = BorderStyle.FixedSingle;
            picDisplay.ImeMode = ImeMode.NoControl;
            picDisplay.Location = new Point(16, 27);
            picDisplay.Name = "picDisplay";
            picDisplay.Size = new Size(340, 335);
            picDisplay.TabIndex = 222;
            picDisplay.TabStop = false;
            picDisplay.MouseEnter += picDisplay_MouseEnter;
            picDisplay.MouseLeave += picDisplay_MouseLeave;
            picDisplay.MouseMove += picDisplay_MouseMove;
            // 
            // lblCoords
            // 
            lblCoords.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblCoords.Location = new Point(13, 507);
            lblCoords.Name = "lblCoords";
            lblCoords.Size = new Size(320, 33);
            lblCoords.TabIndex = 225;
            // 
            // chkShowInventor
            // 
            chkShowInventor.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            chkShowInventor.AutoSize = true;
            chkShowInventor.Location = new Point(380, 385);
            chkShowInventor.Name = "chkShowInventor";
            chkShowInventor.Size = new Size(106, 17);
            chkShowInventor.TabIndex = 226;
            chkShowInventor.Text = "Show in Inventor";
            chkShowInventor.UseVisualStyleBackColor = true;
            chkShowInventor.CheckedChanged += chkShowInventor_CheckedChanged;
            // 
            // lblMinFluxValueVertical
            // 
            lblMinFluxValueVertical.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            lblMinFluxValueVertical.Location = new Point(487, 288);
            lblMinFluxValueVertical.Name = "lblMinFluxValueVertical";
            lblMinFluxValueVertical.RotateAngle = -90;
            lblMinFluxValueVertical.RotatedText = "0";
            lblMinFluxValueVertical.Size = new Size(13, 9);
            lblMinFluxValueVertical.TabIndex = 236;
            // 
            // lblMinFluxVertical
            // 
            lblMinFluxVertical.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            lblMinFluxVertical.Location = new Point(486, 310);
            lblMinFluxVertical.Name = "lblMinFluxVertical";
            lblMinFluxVertical.RotateAngle = -90;
            lblMinFluxVertical.RotatedText = "Min Flux:";
            lblMinFluxVertical.Size = new Size(13, 49);
            lblMinFluxVertical.TabIndex = 235;
            // 
            // lblMaxFluxValueVertical
            // 
            lblMaxFluxValueVertical.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            lblMaxFluxValueVertical.Location = new Point(362, 288);
            lblMaxFluxValueVertical.Name = "lblMaxFluxValueVertical";
            lblMaxFluxValueVertical.RotateAngle = -90;
            lblMaxFluxValueVertical.RotatedText = "0";
            lblMaxFluxValueVertical.Size = new Size(13, 9);
            lblMaxFluxValueVertical.TabIndex = 234;
            // 
            // lblMaxFluxVertical
            // 
            lblMaxFluxVertical.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            lblMaxFluxVertical.Location = new Point(362, 310);
            lblMaxFluxVertical.Name = "lblMaxFluxVertical";
            lblMaxFluxVertical.RotateAngle = -90;
            lblMaxFluxVertical.RotatedText = "Max Flux:";
            lblMaxFluxVertical.Size = new Size(13, 52);
            lblMaxFluxVertical.TabIndex = 233;
            // 
            // lblMinFluxValue
            // 
            lblMinFluxValue.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblMinFluxValue.AutoSize = true;
            lblMinFluxValue.Location = new Point(75, 488);
            lblMinFluxValue.Name = "lblMinFluxValue";
            lblMinFluxValue.RotateAngle = 0;
            lblMinFluxValue.RotatedText = "";
            lblMinFluxValue.Size = new Size(13, 13);
            lblMinFluxValue.TabIndex = 232;
            lblMinFluxValue.Text = "0";
            // 
            // lblMinFlux
            // 
            lblMinFlux.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblMinFlux.AutoSize = true;
            lblMinFlux.Location = new Point(13, 488);
            lblMinFlux.Name = "lblMinFlux";
            lblMinFlux.RotateAngle = 0;
            lblMinFlux.RotatedText = "";
            lblMinFlux.Size = new Size(49, 13);
            lblMinFlux.TabIndex = 231;
            lblMinFlux.Text = "Min Flux:";
            // 
            // lblMaxFluxValue
            // 
            lblMaxFluxValue.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblMaxFluxValue.AutoSize = true;
            lblMaxFluxValue.Location = new Point(75, 369);
            lblMaxFluxValue.Name = "lblMaxFluxValue";
            lblMaxFluxValue.RotateAngle = 0;
            lblMaxFluxValue.RotatedText = "";
            lblMaxFluxValue.Size = new Size(13, 13);
            lblMaxFluxValue.TabIndex = 230;
            lblMaxFluxValue.Text = "0";
            // 
            // lblMaxFlux
            // 
            lblMaxFlux.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblMaxFlux.AutoSize = true;
            lblMaxFlux.Location = new Point(13, 369);
            lblMaxFlux.Name = "lblMaxFlux";
            lblMaxFlux.RotateAngle = 0;
            lblMaxFlux.RotatedText = "";
            lblMaxFlux.Size = new Size(52, 13);
            lblMaxFlux.TabIndex = 229;
            lblMaxFlux.Text = "Max Flux:";
            // 
            // lblTotalFluxValue
            // 
            lblTotalFluxValue.AutoSize = true;
            lblTotalFluxValue.Location = new Point(75, 11);
            lblTotalFluxValue.Name = "lblTotalFluxValue";
            lblTotalFluxValue.RotateAngle = 0;
            lblTotalFluxValue.RotatedText = "";
            lblTotalFluxValue.Size = new Size(13, 13);
            lblTotalFluxValue.TabIndex = 228;
            lblTotalFluxValue.Text = "0";
            // 
            // lblFlux
            // 
            lblFlux.AutoSize = true;
            lblFlux.Location = new Point(13, 11);
            lblFlux.Name = "lblFlux";
            lblFlux.RotateAngle = 0;
            lblFlux.RotatedText = "";
            lblFlux.Size = new Size(56, 13);
            lblFlux.TabIndex = 227;
            lblFlux.Text = "Total Flux:";
            // 
            // DetectorImageContainer
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.Gainsboro;
            Controls.Add(lblMinFluxValueVertical);
            Controls.Add(lblMinFluxVertical);
            Controls.Add(lblMaxFluxValueVertical);
            Controls.Add(lblMaxFluxVertical);
            Controls.Add(lblMinFluxValue);
            Controls.Add(lblMinFlux);
            Controls.Add(lblMaxFluxValue);
            Controls.Add(lblMaxFlux);
            Controls.Add(lblTotalFluxValue);
            Controls.Add(lblFlux);
            Controls.Add(chkShowInventor);
            Controls.Add(lblCoords);
            Controls.Add(picHorizontal);
            Controls.Add(picVertical);
            Controls.Add(picDisplay);
            Name = "DetectorImageContainer";
            Size = new Size(526, 551);
            ((System.ComponentModel.ISupportInitialize)picHorizontal).EndInit();
            ((System.ComponentModel.ISupportInitialize)picVertical).EndInit();
            ((System.ComponentModel.ISupportInitialize)picDisplay).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
