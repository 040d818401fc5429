/*
 * Shows a detector image with a crosshair under the cursor, two side strips plotting the pixel
 * values along the crosshair's row and column, a readout of model coordinates and intensity or
 * flux, and an optional marker in the active Inventor assembly. SetImage stores the extents and
 * scale and reduces the bitmap to the byte grid baseImageData. For monochrome input it also maps
 * that grid through a 256-entry color table into coloredImage. Mouse events then call
 * UpdateSideBarsAndAxis, which redraws the crosshair, reads the row and column from baseImageData
 * and repaints the strips. The check box creates or deletes the Inventor graphics objects that
 * ShowCoordsInInventor moves.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ElnoNo;
using FX64_Detector;

namespace ralneDex.Controls.DetectorControls
{
    public partial class DetectorImageContainer : UserControl
    {
        /// <summary>
        /// Detector geometry from the last SetImage call; GetModelCoords and the Inventor marker
        /// length read its Start, End, VectorX and VectorY.
        /// </summary>
        private FX64_DetectorExtents Extents;
        private double totalFlux = 0;
        public double MinFlux
        {
            get
            {
                return this.minFlux;
            }
            set
            {
                this.minFlux = value;
                // Writes the same value to both the horizontal label and the rotated label, so the
                // two readouts stay equal.
                this.lblMinFluxValue.Text = this.lblMinFluxValueVertical.RotatedText = minFlux.ToString();
            }
        }
        public double MaxFlux {
            get {
                return this.maxFlux;
            }
            set {
                this.maxFlux = value;
                this.lblMaxFluxValue.Text = this.lblMaxFluxValueVertical.RotatedText = maxFlux.ToString();
            }
        }
        public double TotalFlux
        {
            get
            {
                return this.totalFlux;
            }
            set
            {
                this.totalFlux = value;
                this.lblTotalFluxValue.Text = this.totalFlux.ToString();
            }
        }
        public int ImageContainerWidth { get { return picDisplay.Width; } }
        public int ImageContainerHeight { get { return picDisplay.Height; } }
        private double maxFlux = 0;
        private double minFlux = 0;
        /// <summary>
        /// Per-pixel values indexed [x, y], one byte each, which every later lookup (intensity,
        /// side strips, color map) reads instead of the bitmap.
        /// </summary>
        private byte[,] baseImageData = null;
        private Graphics g;
        private List<Point> points;
        /// <summary>
        /// The image the crosshair is drawn over: either the color-mapped bitmap or, for color
        /// input, the caller's bitmap itself.
        /// </summary>
        private Bitmap coloredImage = null;
        /// <summary>
        /// 256 colors indexed by a byte value from baseImageData, filled by GetOverlayValues.
        /// </summary>
        private Color[] OverlayValues = null;
        private bool showSideBars = true;

        private int imageWidth = 0;
        private int imageHeight = 0;

        /// <summary>
        /// Full-scale value for a pixel byte: GetIntensity maps byte 256 (never reached) to
        /// MaxValue.
        /// </summary>
        private double MaxValue = 0;

        private byte[] lineValuesHorizontal = null;
        private byte[] lineValuesVertical = null;

        private Bitmap bmpHorizontal = null;
        private Bitmap bmpVertical = null;

        /// <summary>
        /// Copy of coloredImage with the crosshair inverted into it; it is replaced and the old
        /// copy disposed on each cursor update.
        /// </summary>
        private Bitmap crossHairImage = null;

        private System.Windows.Forms.ToolTip tt = new System.Windows.Forms.ToolTip();

        /// <summary>
        /// Inventor objects for the axis marker. They are created together by InitInventorGraphics
        /// and released together by ClearInventorCoords, and a null oDS means none exist.
        /// </summary>
        private Inventor.GraphicsDataSets oDS = null;
        private Inventor.GraphicsCoordinateSet oCS = null;
        private double[] PointCoords = null;
        private Inventor.ClientGraphics oCG = null;
        private Inventor.GraphicsNode oLN = null;
        private Inventor.LineGraphics oLG = null;
        private Inventor.GraphicsColorSet oColS = null;

        public DetectorImageContainer()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Must run before any mouse event has an effect, because picDisplay.Image, imageWidth,
        /// imageHeight and baseImageData all come from here.
        /// </summary>
        public void SetImage(Bitmap image, FX64_DetectorExtents Extents, double MaxValue, bool bIsMonochrome = true, Bitmap gradientOverlay = null, bool showSideBars = true)
        {
            this.Extents = Extents;
            this.MaxValue = MaxValue;
            this.showSideBars = showSideBars;

            if (image == null) {
                // A null image clears all three picture boxes, and the display's old bitmap is
                // disposed first.
                if (picDisplay.Image != null)
                    picDisplay.Image.Dispose();
                picDisplay.Image = null;
                picVertical.Image = null;
                picHorizontal.Image = null;
                return;
            }

            imageWidth = image.Width;
            imageHeight = image.Height;
            baseImageData = new byte[image.Width, image.Height];

            // Without side bars the caller's image is shown unchanged and baseImageData stays all
            // zero, because UpdateSideBarsAndAxis returns early in this mode.
            if (!showSideBars) {
                picVertical.Image = null;
                picHorizontal.Image = null;

                picDisplay.Image = image;
                return;
            }

            if (bIsMonochrome)
            {
                GetBitmapValues(image, ref baseImageData, bIsMonochrome);

                ///Get Overlayed Colors
                GetOverlayValues(gradientOverlay, ref OverlayValues);

                ///Add Color Map to image
                coloredImage = null;
                // coloredImage was reset to null just before, so OverlayColorMap allocates a
                // bitmap at this image's size rather than reusing one of another size.
                OverlayColorMap(baseImageData, OverlayValues, ref coloredImage);

                picDisplay.Image = coloredImage;
                ///Start in the middle of the image
                UpdateSideBarsAndAxis(image.Width / 2, image.Height / 2);
            }
            else
            {
                GetBitmapValues(image, ref baseImageData, bIsMonochrome);

                // Color input is shown as given; only baseImageData is derived from it for the
                // strips and intensity.
                picDisplay.Image = coloredImage = image;
                ///Start in the middle of the image
                UpdateSideBarsAndAxis(image.Width / 2, image.Height / 2);
            }
        }



        /// <summary>
        /// Fills the caller's grid, which must be at least image.Width by image.Height.
        /// </summary>
        private void GetBitmapValues(Bitmap image, ref byte[,] baseImageData, bool bIsMonochrome = true)
        {
            int x, y;
            if (bIsMonochrome)
            {
                ///Monochrome, we only want the red channel, so gray is the same.
                for (x = 0; x < image.Width; x++)
                {
                    for (y = 0; y < image.Height; y++)
                    {
                        baseImageData[x, y] = image.GetPixel(x, y).R;
                    }
                }
            }
            else
            {
                //Color, sum each rgb value to get a relative value
                int maxValue = 0;
                // First pass finds the largest R+G+B sum so the second pass can scale that sum to
                // the top of the byte range.
                for (x = 0; x < image.Width; x++) {
                    for (y = 0; y < image.Height; y++) {
                        Color temp = image.GetPixel(x, y);
                        if (temp.R + temp.G + temp.B > maxValue)
                            maxValue = temp.R + temp.G + temp.B;
                    }
                }

                // A wholly black image gives maxValue 0 and factor 0, so every byte becomes 0
                // instead of dividing by zero.
                double multiplyFactor = maxValue == 0 ? 0 : (double)(256) / maxValue;

                for (x = 0; x < image.Width; x++) {
                    for (y = 0; y < image.Height; y++) {
                        int resultingValue = image.GetPixel(x, y).R + image.GetPixel(x, y).G + image.GetPixel(x, y).B;
                        // Example: maxValue 510 gives factor 256/510; a pixel summing 510 scales
                        // to 256 and is clamped to 255, and one summing 255 scales to about 128.0
                        // and converts to 128.
                        baseImageData[x, y] = (resultingValue * multiplyFactor) > 255 ? (byte)255 : Convert.ToByte(resultingValue * multiplyFactor);
                    }
                }
            }
        }

        private void UpdateSideBarsAndAxis(int X, int Y)
        {
            if (picDisplay.Image == null || !showSideBars) return;

            //Assume x and y are middle of picture when out of bounds
            if (!(X > picDisplay.ClientRectangle.Left && X < picDisplay.ClientRectangle.Right && Y < picDisplay.ClientRectangle.Bottom && Y > picDisplay.ClientRectangle.Top))
            {
                X = imageWidth / 2;
                Y = imageHeight / 2;
            }

            /// Draw Crosshairs on image
            DrawCrossHairs(coloredImage, X, Y);

            ///Get Bitmap Line Values
            lineValuesHorizontal = new byte[imageWidth];
            // New arrays sized to the current image, so a later image of another size gets strips
            // of matching length.
            lineValuesVertical = new byte[imageHeight];
            GetLineValues(baseImageData, X, Y, ref lineValuesHorizontal, ref lineValuesVertical);

            //Update Panels
            UpdateSidePanels(ref bmpHorizontal, ref bmpVertical, ref lineValuesHorizontal, ref lineValuesVertical);
        }

        private void DrawCrossHairs(Bitmap coloredImage, int X, int Y)
        {
            ///Draw Crosshairs
            Bitmap oldCrossHairImage = crossHairImage;
            // Each call starts from a fresh copy of coloredImage, so the previous crosshair never
            // stays in the picture.
            crossHairImage = new Bitmap(coloredImage);

            // One loop covers both lines by running to the larger dimension: row Y is inverted for
            // x below the width and column X for x below the height.
            for (int x = 0; x < Math.Max(imageWidth, imageHeight); x++)
            {
                if (imageWidth > x && imageHeight > Y) 
                    crossHairImage.SetPixel(x, Y, GetXORColor(crossHairImage.GetPixel(x, Y)));

                // The crossing pixel (X, Y) was already inverted by the row pass; inverting it
                // again at x == Y would restore its original color.
                if (x != Y)
                    if (imageHeight > x && imageWidth > X) 
                        crossHairImage.SetPixel(X, x, GetXORColor(crossHairImage.GetPixel(X, x)));
            }

            var modelCoords = GetModelCoords(X, Y);

            // The Inventor update is run through Invoke on the control's thread and is skipped
            // before the window handle exists.
            if (this.IsHandleCreated)
                this.Invoke(new MethodInvoker(delegate
                {
                    // The marker arm length is one tenth of the distance from Extents.Start to
                    // Extents.End.
                    ShowCoordsInInventor(modelCoords, FX64_Math.GetVectorLength(FX64_Math.VectorTo(Extents.Start.ToArray(), Extents.End.ToArray())) / 10);
                }));

            var intensity = GetIntensity(X, Y);
            string string_value = "Intensity: " + intensity.ToString();

            if (MaxFlux != 0)
            {
                // The intensity is divided by MaxValue to give a 0..1 fraction spread between MinFlux and
                // MaxFlux, so flux is only shown when MaxFlux is non-zero.
                intensity = MinFlux + ((MaxFlux - MinFlux) * (MaxValue != 0 ? intensity / MaxValue : 0));
                string_value = "Flux: " + intensity.ToString();
            }

            lblCoords.Text = "Model: X: " + Math.Round(modelCoords[0], 3) + " Y: " + Math.Round(modelCoords[1], 3) + " Z: " + Math.Round(modelCoords[2], 3) + Environment.NewLine + string_value;

            // The new crosshair bitmap goes on screen before the old one is disposed, so the
            // picture box never holds a disposed image.
            picDisplay.Image = crossHairImage;
            if (oldCrossHairImage != null)
                oldCrossHairImage.Dispose();
            picDisplay.Invalidate();
        }

        private void InitInventorGraphics()
        {
            // Runs only once per creation; ClearInventorCoords sets oDS back to null so the next
            // check of the box builds everything again.
            if (oDS == null)
            {
                oDS = ((FX64_Utility.InvApp.ActiveDocument as Inventor.AssemblyDocument).GraphicsDataSetsCollection).AddNonTransacting("DetectorInteractionGraphicsSet");
                oCG = ((FX64_Utility.InvApp.ActiveDocument as Inventor.AssemblyDocument).ComponentDefinition.ClientGraphicsCollection).AddNonTransacting("DetectorInteractionGraphicsSet");

                // The coordinate set starts empty; ShowCoordsInInventor later fills it with the
                // marker's endpoints.
                PointCoords = new double[] { };
                oCS = oDS.CreateCoordinateSet(1);
                oCS.PutCoordinates(ref PointCoords);
                oLN = oCG.AddNode(1);
                oLG = oLN.AddLineGraphics();
                oLG.CoordinateSet = oCS;

                oColS = oDS.CreateColorSet(2);
                // Color entry 1 of the set, which holds two entries.
                oColS.Add(1, 255, 0, 0); //red

                oLG.ColorSet = oColS;
                oLG.BurnThrough = true;
            }
        }

        private void ShowCoordsInInventor(double[] modelCoords, double lineLength)
        {
            // Does nothing while the box is unchecked, so the Inventor objects are only touched
            // once InitInventorGraphics has built them.
            if (!chkShowInventor.Checked)
                return;
            try
            {
                // Three pairs of endpoints, one pair for each model axis, each running lineLength
                // to either side of the point, giving a cross 2 * lineLength long on every axis.
                PointCoords = new double[] {
                    modelCoords[0] + lineLength, modelCoords[1], modelCoords[2],
                    modelCoords[0] - lineLength, modelCoords[1], modelCoords[2],
                    modelCoords[0], modelCoords[1] + lineLength, modelCoords[2],
                    modelCoords[0], modelCoords[1] - lineLength, modelCoords[2],
                    modelCoords[0], modelCoords[1], modelCoords[2] + lineLength,
                    modelCoords[0], modelCoords[1], modelCoords[2] - lineLength
                };
                oCS.PutCoordinates(ref PointCoords);
                FX64_Utility.InvApp.ActiveView.Update();
            }
            catch (Exception e)
            {
                // Any Inventor error here is shown to the user and not rethrown.
                MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// Each object is deleted and its field set to null, so calling this twice or before
        /// InitInventorGraphics does nothing for the missing objects.
        /// </summary>
        public void ClearInventorCoords()
        {
            if (oLG != null)
            {
                oLG.Delete();
                oLG= null;
            }
            if (oLN != null)
            {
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
            try {
                FX64_Utility.InvApp.ActiveView.Update();
            } catch {
                //The Current view may not be defined. Just clear the global fields for simplicity.
                return;
            }
        }

        /// <summary>
        /// Walks from Extents.Start along VectorX for the fraction X / imageWidth of its length and
        /// along VectorY for Y / imageHeight. Example: a VectorX of length 20 and X = 50 on a
        /// 200-pixel-wide image asks for a step of length 5.
        /// </summary>
        private double[] GetModelCoords(int X, int Y)
        {
            //Start with the first point
            var point = Extents.Start.ToArray();
            //Get a vector representing the length (and direction) of the width of the screen
            var VectorX = FX64_Math.SetVectorLength(Extents.VectorX.ToArray(), FX64_Math.GetVectorLength(Extents.VectorX.ToArray()) * X / imageWidth);

            var VectorY = FX64_Math.SetVectorLength(Extents.VectorY.ToArray(), FX64_Math.GetVectorLength(Extents.VectorY.ToArray()) * Y / imageHeight);

            point = FX64_Math.TranslatePoint(point, VectorX);
            point = FX64_Math.TranslatePoint(point, VectorY);
            return point;
        }

        private double GetIntensity(int X, int Y)
        {
            // Any coordinate outside 0 < X < imageWidth and 0 < Y < imageHeight, row and column 0
            // included, gives 0.
            if (0 < X && X < imageWidth && 0 < Y && Y < imageHeight)
            {
                // Example: byte 128 with MaxValue 100 gives 128 / 256 * 100 = 50.
                return (baseImageData[X, Y] / 256.0) * MaxValue;
            }
            else
            {
                return 0;
            }
        }

        private void GetLineValues(byte[,] baseImageData, int X, int Y, ref byte[] lineValuesHorizontal, ref byte[] lineValuesVertical)
        {
            // Loops to the larger dimension so both arrays fill in one pass; a row or column index
            // past the image gives zeros.
            for (int x = 0; x < Math.Max(imageWidth, imageHeight); x++)
            {
                if (imageWidth > x)
                    lineValuesHorizontal[x] = (imageHeight > Y) ? baseImageData[x, Y] : (byte)0;
                if (imageHeight > x)
                    lineValuesVertical[x] = (imageWidth > X) ? baseImageData[X, x] : (byte)0;
            }
        }

        private void UpdateSidePanels(ref Bitmap bmpHorizontal, ref Bitmap bmpVertical, ref byte[] lineValuesHorizontal, ref byte[] lineValuesVertical)
        {
            #region Horizontal
            // The strip bitmaps are created at the current image size and made again when a later
            // image has another size.
            if (bmpHorizontal == null || bmpHorizontal.Width != imageWidth)
                bmpHorizontal = new Bitmap(imageWidth, 100);

            // The same Graphics field is reused for both strips, each time on the bitmap about to
            // be drawn.
            g = Graphics.FromImage(bmpHorizontal);

            SolidBrush Background = new SolidBrush(FX64_Utility.BackColorStyle == 0 ? FX64_Utility.DarkBackground : FX64_Utility.LightBackground);
            g.FillRectangle(Background, new Rectangle(new Point(0, 0), new Size(imageWidth, 100)));

            points = new List<Point>();
            for (int i = 0; i < lineValuesHorizontal.Length; i++)
            {
                // Maps byte 0 to y 100 (bottom) and byte 255 to 255 / 2.56 = 99 truncated, so y 1
                // (top); larger values plot higher.
                points.Add(new Point(i, Math.Abs(100 - (int)(lineValuesHorizontal[i] / 2.56))));

            }
            g.DrawLines(new Pen(FX64_Utility.ForeColor), points.ToArray());

            picHorizontal.Image = bmpHorizontal;
            #endregion

            #region Vertical
            if (bmpVertical == null || bmpVertical.Height != imageHeight)
                bmpVertical = new Bitmap(100, imageHeight);

            g = Graphics.FromImage(bmpVertical);

            g.FillRectangle(Background, new Rectangle(new Point(0, 0), new Size(100, imageHeight)));

            points = new List<Point>();
            for (int i = 0; i < lineValuesVertical.Length; i++)
            {
                // Same scale as the horizontal strip, but on the x axis, with the point's position
                // taken as the row.
                points.Add(new Point(Math.Abs(100 - (int)(lineValuesVertical[i] / 2.56)), i));
            }
            g.DrawLines(new Pen(FX64_Utility.ForeColor), points.ToArray());

            picVertical.Image = bmpVertical;
            #endregion
        }

        private void OverlayColorMap(byte[,] baseImageData, Color[] OverlayValues, ref Bitmap coloredImage)
        {
            // Allocated only when null; SetImage nulls coloredImage first so the size matches
            // imageWidth and imageHeight.
            if (coloredImage == null)
                coloredImage = new Bitmap(imageWidth, imageHeight);

            for (int x = 0; x < imageWidth; x++)
            {
                for (int y = 0; y < imageHeight; y++)
                {
                    coloredImage.SetPixel(x, y, OverlayValues[baseImageData[x, y]]);
                }
            }
        }

        private static Color GetXORColor(Color color)
        {
            // Inverts each channel and forces full opacity; example: (10, 200, 255) becomes (245,
            // 55, 0).
            return Color.FromArgb(255, 255 - color.R, 255 - color.G, 255 - color.B);
        }

        private static void GetOverlayValues(Bitmap gradientOverlay, ref Color[] OverlayValues)
        {
            OverlayValues = new Color[256];
            for (int i = 0; i < 256; i++)
            {
                // With no gradient the table is a gray ramp, entry i being (i, i, i).
                if (gradientOverlay == null) {
                    OverlayValues[i] = Color.FromArgb(255, i, i, i);
                    continue;
                }
                
                ///Get the value of the gradient overlay
                ///The overlay is generated top to bottom for Black to White (0 -> 256), 
                ///so we need to invert the index to match our color values
                OverlayValues[i] = gradientOverlay.GetPixel(0, 255 - i);
                
            }
        }

        private void picDisplay_MouseEnter(object sender, EventArgs e)
        {
            // The cursor position is read from MousePosition rather than from event arguments, so
            // all three handlers share one form.
            UpdateSideBarsAndAxis((sender as PictureBox).PointToClient(MousePosition).X, (sender as PictureBox).PointToClient(MousePosition).Y);
        }

        private void picDisplay_MouseLeave(object sender, EventArgs e)
        {
            // On leaving, the position usually lies outside the client area, which recenters the
            // crosshair on the image.
            UpdateSideBarsAndAxis((sender as PictureBox).PointToClient(MousePosition).X, (sender as PictureBox).PointToClient(MousePosition).Y);
        }

        private void picDisplay_MouseMove(object sender, MouseEventArgs e)
        {
            UpdateSideBarsAndAxis((sender as PictureBox).PointToClient(MousePosition).X, (sender as PictureBox).PointToClient(MousePosition).Y);
        }

        private void chkShowInventor_CheckedChanged(object sender, EventArgs e)
        {
            // Checking builds the Inventor marker objects; unchecking deletes them and refreshes
            // the view.
            if (chkShowInventor.Checked)
            {
                InitInventorGraphics();
            }
            else
            {
                ClearInventorCoords();
            }

        }
    }
}
