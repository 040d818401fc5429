/*
 * Shows a detector image in a zoomed picture box, together with a horizontal and a vertical flux
 * profile strip, X/Y axis scales, an optional crosshair burned into the bitmap, and a floating
 * panel of values under the mouse; a 3D control can take the picture box's place. SetImage stores
 * the detector geometry and the flux/hit arrays, recomputes scaling, then raises
 * MouseOverImageHandler at the image centre. The constructor subscribes UpdateSideBarsAndAxis to
 * that event, and mouse enter, move and leave raise it too, so every refresh takes the same path.
 * That path maps control coordinates to image pixels and then to data cells, and reads units and
 * conversions from the parent frmDetectorOCL.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FX64_Detector;

namespace IxmeTro
{
    public partial class OCLDetectorImageContainer : UserControl, FX64_IDisplayColors
    {
        // Declare the event signature.
        public delegate void MouseOverImageEvent(int coordX, int coordY);

        // Declare the event.
        public event MouseOverImageEvent MouseOverImageHandler;        
        private bool _bShowCrossHairs = false;
        private ChartType _chartType = ChartType.chart_2D;
        /// <summary>
        /// No backing field: this reads and writes the panel's visibility, so mouse enter/leave and
        /// switching to 3D also change what it returns.
        /// </summary>
        public bool bShowTooltip
        {
            set
            {
                this.pnlvalues.Visible = value;
            }
            get
            {
                return this.pnlvalues.Visible;
            }
        }
        /// <summary>
        /// Filled by SetImage; the sizes are multiplied by 10 before they reach the axis scales and
        /// coordinate labels, which are captioned in mm.
        /// </summary>
        private double _detectorSizeX, _detectorSizeY;
        private int _detectorPixelX, _detectorPixelY;
        /// <summary>
        /// Indexed [dataX, dataY]; SetImage replaces both arrays with the caller's, and the 512x512
        /// zero arrays only serve until then.
        /// </summary>
        double[,] fluxdata = new double[512, 512];
        double[,] hitdata = new double[512, 512];
        /// <summary>
        /// Detector length per image pixel, e.g. size 2.0 over a 512 px image gives 0.00390625.
        /// </summary>
        double pixelWidth, pixelHeight;
        /// <summary>
        /// Converts flux to profile strip pixels so the maximum flux reaches 60, e.g. max 120 gives
        /// 0.5; 0 when the maximum is not positive, which flattens the profiles.
        /// </summary>
        double sidePanelScale = 1;
        /// <summary>
        /// Set only when side bars are shown; the crosshair setter acts only once this is non-null.
        /// </summary>
        Bitmap coloredImage = null;
        bool showSideBars = true;
        /// <summary>
        /// Image pixels per data cell, e.g. a 512 px image over 128 detector pixels gives 4, so
        /// image x 13 falls in cell 3.
        /// </summary>
        double imageToDataRatioX = 0;
        double imageToDataRatioY = 0;
        int imageWidth = 0;
        int imageHeight = 0;
        /// <summary>
        /// Recreated at the image size on every update and filled by GetLineValues.
        /// </summary>
        int[] lineValuesHorizontal = null;
        int[] lineValuesVertical = null;
        Bitmap bmpHorizontal = null;
        Bitmap bmpVertical = null;
        public enum ChartType { chart_2D, chart_3D }
        public enum ImageType { Color, Heatmap, Lumen }
        ToolTip tt = new ToolTip();
        Bitmap crossHairImage = null;
        /// <summary>
        /// Row and column currently drawn as crosshair in the bitmap; -1 means none is drawn.
        /// </summary>
        int lastX = -1;
        int lastY = -1;
        /// <summary>
        /// Reused by UpdateSidePanels for drawing each profile bitmap.
        /// </summary>
        Graphics g;
        List<Point> points;
        Pen pen;

        public OCLDetectorImageContainer()
        {
            // Controls must exist before the handler below can reach them.
            InitializeComponent();

            //subscribe at internal delegate
            MouseOverImageHandler += OCLDetectorImageContainer_MouseOverImageHandler;
        }

        /// <summary>
        /// Every raise of MouseOverImageHandler, internal or from outside subscribers' point of
        /// view, ends here.
        /// </summary>
        void OCLDetectorImageContainer_MouseOverImageHandler(int coordX, int coordY)
        {
            UpdateSideBarsAndAxis(coordX, coordY);
        }

        #region PROPERTIES
        public bool bShowCrossHairs
        {
            get
            {
                return _bShowCrossHairs;
            }
            // With an image present, turning on draws the crosshair at the image centre, and
            // turning off only erases the last drawn one.
            set
            {
                _bShowCrossHairs = value;

                if(coloredImage!=null)
                {
                    if (value)
                    {
                        DrawCrossHairs(coloredImage.Width / 2, coloredImage.Height / 2);
                    }
                    else
                    {
                        DrawCrossHairs(coloredImage.Width / 2, coloredImage.Height / 2, true);
                    }
                }
            }
        }
        public ChartType DisplayedChartType
        {
            get
            {
                return _chartType;
            }
            // For 3D, the OpenGL control takes over the picture box's bounds and anchoring so it
            // fills the same spot, and the value panel is hidden.
            set
            {
                _chartType = value;
                switch(value)
                {
                    case ChartType.chart_2D:
                        {
                            this.ctr3DControl.Visible = false;
                            this.picDisplay.Visible = true;
                            break;
                        }
                    case ChartType.chart_3D:
                        {
                            ctr3DControl.Location = this.picDisplay.Location;
                            ctr3DControl.Anchor = this.picDisplay.Anchor;
                            ctr3DControl.Width = this.picDisplay.Width;
                            ctr3DControl.Height = this.picDisplay.Height;
                            pnlvalues.Visible = false;

                            this.picDisplay.Visible = false;
                            this.ctr3DControl.Visible = true;


                            break;
                        }
                }
            }
        }
        /// <summary>
        /// Size of the picture box control, not of the image inside it.
        /// </summary>
        public int ImageContainerWidth
        {
            get
            {
                return this.picDisplay.Width;
            }
        }
        public int ImageContainerHeight
        {
            get
            {
                return this.picDisplay.Height;
            }
        }
        #endregion

        /// <summary>
        /// Parameters share the field names, hence the this. prefixes; the fields must be set and
        /// the image assigned before AdjustScalingValues, which reads both.
        /// </summary>
        internal void SetImage(Bitmap image, int _detectorPixelX, int _detectorPixelY, double _detectorSizeX, double _detectorSizeY, double[,] fluxdata, double[,] hitdata, bool showSideBars = true, ImageType imageType = ImageType.Color)
        {
            this._detectorPixelX = _detectorPixelX;
            this._detectorPixelY = _detectorPixelY;
            this._detectorSizeX = _detectorSizeX;
            this._detectorSizeY = _detectorSizeY;
            imageWidth = image?.Width ?? 0;
            imageHeight = image?.Height ?? 0;

            this.picDisplay.Image = image;
            if (image != null)
                this.AdjustScalingValues();
            this.fluxdata = fluxdata;
            this.hitdata = hitdata;
            this.showSideBars = showSideBars;

            // A null image clears the main picture and both profile strips.
            if (image == null)
            {
                this.picDisplay.Image?.Dispose();
                this.picDisplay.Image = null;
                this.picVertical.Image = null;
                this.picHorizontal.Image = null;
            }
            else
            {
                this.Invalidate();
                double tmpMin, tmpMax;
                // Profile scale is fixed per image from the maximum of the new flux data.
                frmDetectorOCL.GetMinMax(ref fluxdata, out tmpMin, out tmpMax);
                // avoid division by zero
                sidePanelScale = tmpMax > 0 ? 60 / tmpMax : 0;

                if (!showSideBars)
                {
                    this.picVertical.Image = null;
                    this.picHorizontal.Image = null;
                }
                else
                {
                    coloredImage = image;
                    // Control coordinate of the image centre when shown unscaled: e.g. client
                    // width 512 and image 256 give 128 + 128 = 256; UpdateSideBarsAndAxis maps it
                    // back to image pixels.
                    MouseOverImageHandler?.Invoke((image.Width / 2) + ((picDisplay.ClientRectangle.Width - picDisplay.Image.Width) / 2), image.Height / 2 + (picDisplay.ClientRectangle.Height - picDisplay.Image.Height) / 2);
                }
            }
        }

        /// <summary>
        /// Derives per-pixel size and image-to-data ratios, then sizes the profile strips and axis
        /// scales to the displayed image and centres them on the picture box.
        /// </summary>
        private void AdjustScalingValues()
        {
            pixelWidth = _detectorSizeX / this.picDisplay.Image.Width;
            pixelHeight = _detectorSizeY / this.picDisplay.Image.Height;
            imageToDataRatioX = (double)this.picDisplay.Image.Width / _detectorPixelX;
            imageToDataRatioY = (double)this.picDisplay.Image.Height / _detectorPixelY;

            // In Zoom mode the displayed size depends on the box, so strips follow the scaled
            // size; otherwise they follow the raw image size.
            if (this.picDisplay.SizeMode == PictureBoxSizeMode.Zoom)
            {
                double imgWidth, imgHeight;
                GetScaledImageSize(out imgWidth, out imgHeight);

                this.picHorizontal.Width = this.ctlScaleX.X_Width = (int)imgWidth;
                this.picVertical.Height = this.ctlScaleY.Y_Height = (int)imgHeight;
            }
            else
            {
                this.picHorizontal.Width = this.ctlScaleX.X_Width = this.picDisplay.Image.Width;
                this.picVertical.Height = this.ctlScaleY.Y_Height = this.picDisplay.Image.Height;
            }


            // Centres the strips: e.g. box width 512 and strip 400 put the strip 56 px right of
            // the box's left edge.
            this.picHorizontal.Left = this.picDisplay.Left + (this.picDisplay.Width - this.picHorizontal.Width) / 2;
            this.picVertical.Top = this.picDisplay.Top + (this.picDisplay.Height - this.picVertical.Height) / 2;

            this.ctlScaleY.Y_Value = this._detectorSizeY * 10;
            this.ctlScaleX.X_Value = this._detectorSizeX * 10;

            this.ctlScaleX.Invalidate();
            this.ctlScaleY.Invalidate();
        }
        /// <summary>
        /// Zoomed image size changes with the control size, so strip and scale sizes are
        /// recomputed.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (this.picDisplay.Image != null)
                AdjustScalingValues();
        }
        private static double GetVectorLength(double[] v)
        {
            return Math.Sqrt(v[0] * v[0] + v[1] * v[1] + v[2] * v[2]);
        }

        
        /// <summary>
        /// Takes picture box client coordinates, places the value panel beside the cursor, converts
        /// to image pixels, fills the labels and redraws crosshair and profiles.
        /// </summary>
        void UpdateSideBarsAndAxis(int X, int Y)
        {
            if (this.picDisplay.Image == null)
                return;


            if(pnlvalues.Visible)
            {
                int ttX, ttY;
                // Panel sits 15 px right of and below the cursor, flipping left or up when it
                // would pass the box edge: X 500, panel 196, edge 512 gives 289.
                if (X + pnlvalues.Width + 15 > picDisplay.ClientRectangle.Right)
                {
                    ttX = X - 15 - pnlvalues.Width;
                }
                else
                {
                    ttX = X + 15;
                }

                if (Y + pnlvalues.Height + 15 > picDisplay.ClientRectangle.Bottom)
                {
                    ttY = Y - 15 - pnlvalues.Height;
                }
                else
                {
                    ttY = Y + 15;
                }

                // Panel is a child of this control, not of the picture box, so the box offset is
                // added.
                ttX += picDisplay.Location.X;
                ttY += picDisplay.Location.Y;

                pnlvalues.Location = new Point(ttX, ttY);
                this.pnlvalues.Invalidate();
            }
            

            if (this.picDisplay.SizeMode == PictureBoxSizeMode.Zoom)
                GetUnscaledImgPoint(ref X, ref Y);
            else
            {
                //coords for picbox with centered image
                if (this.picDisplay.Image.Width < this.picDisplay.ClientRectangle.Width)
                    X -= (this.picDisplay.ClientRectangle.Width - this.picDisplay.Image.Width) / 2;
                if (this.picDisplay.Image.Height < this.picDisplay.ClientRectangle.Height)
                    Y -= (this.picDisplay.ClientRectangle.Height - this.picDisplay.Image.Height) / 2;
            }
            
            //if the mouse is outside the image, set coords to the middle and show cross lines
            if (X > picDisplay.Image.Width - 1 || X < 1 || Y < 1 || Y > picDisplay.Image.Height - 1)
            {
                X = imageWidth / 2 - 1;
                Y = imageHeight / 2 - 1;
            }

            if (bShowCrossHairs)
            {
                DrawCrossHairs(X, Y);
            }
            // Data cell is floor(pixel / ratio) on each axis, e.g. X 13 at ratio 4 gives cell 3.
            double xyFlux = fluxdata[(int)Math.Floor((X) / imageToDataRatioX), (int)Math.Floor((Y) / imageToDataRatioY)];
            frmDetectorOCL parent = this.ParentForm as frmDetectorOCL;

            double pixelSize = parent.pixelsize;

            // Plot type selects lumen or watt conversion and units; the result is divided by the
            // area of one pixel and rounded to parent.Tolerance digits.
            if (parent.SelectedPlotType == frmDetectorOCL.PlotType.Illuminance)
            {
                this.labFluxValue.Text = Math.Round(parent.GetLumen(xyFlux) / parent.GetArea(pixelSize), parent.Tolerance) + " " + parent.IlluminanceUOM + "/" + parent.AreaUOM;
                this.lblFluxPerPixel.Text = "Lumen/Pixel:";
                this.labFluxOnPixelValue.Text = Math.Round(this.fluxdata[(int)Math.Floor((X) / imageToDataRatioX), (int)Math.Floor((Y) / imageToDataRatioY)], parent.Tolerance).ToString();
            }
            else
            {
                this.labFluxValue.Text = Math.Round(parent.GetWatt(xyFlux) / parent.GetArea(pixelSize), parent.Tolerance) + " " + parent.IrradianceUOM + "/" + parent.AreaUOM;
                this.lblFluxPerPixel.Text = "Watt/Pixel:";
                this.labFluxOnPixelValue.Text = Math.Round(this.fluxdata[(int)Math.Floor((X) / imageToDataRatioX), (int)Math.Floor((Y) / imageToDataRatioY)], parent.Tolerance).ToString();
            }


            this.labHitsOnPixelValue.Text = hitdata[(int)Math.Floor((X) / imageToDataRatioX), (int)Math.Floor((Y) / imageToDataRatioY)].ToString();

            // Position relative to the image centre: ((X + 1) - width / 2) * pixelWidth * 10, so X
            // 255 of 512 gives 0 and X 511 gives 256 * pixelWidth * 10.
            this.labCurrentXValue.Text = Math.Round((((X + 1) * pixelWidth) - (((double)this.picDisplay.Image.Width / 2) * pixelWidth)) * 10, parent.Tolerance).ToString();
            this.labCurrentYValue.Text = Math.Round((((Y + 1) * pixelHeight) - (((double)this.picDisplay.Image.Height / 2) * pixelHeight)) * 10, parent.Tolerance).ToString();

            this.labCurrentXValue.Invalidate();
            this.labCurrentYValue.Invalidate();
            this.labFluxValue.Invalidate();
            this.labHitsOnPixelValue.Invalidate();

            this.lineValuesHorizontal = new int[imageWidth];
            this.lineValuesVertical = new int[imageHeight];


            // Profiles are computed even when side bars are hidden; only drawing is skipped.
            GetLineValues(fluxdata, X, Y, ref this.lineValuesHorizontal, ref this.lineValuesVertical);

            if (this.showSideBars)
            {
                UpdateSidePanels(ref this.lineValuesHorizontal, ref this.lineValuesVertical);
            }

            // Forces pending repaints now so the display keeps up with mouse moves.
            this.Update();
        }
        /// <summary>
        /// Inverts Zoom letterboxing: the fitting side sets the scale, the other side gets an equal
        /// gap on both ends. Image 256x256 in 512x400: scale 1.5625, scaled width 400, gap 56, so X
        /// 312 maps to (312 - 56) / 1.5625 = 163.
        /// </summary>
        private void GetUnscaledImgPoint(ref int X, ref int Y)
        {
            int w_i, h_i, w_c, h_c;
            w_i = this.picDisplay.Image.Width;
            h_i = this.picDisplay.Image.Height;
            w_c = this.picDisplay.Width;
            h_c = this.picDisplay.Height;

            float imageRatio = (float)w_i / (float)h_i; /// image w/h
            float containerRatio = (float)w_c / (float)h_c; /// container w/h

            if (imageRatio >= containerRatio)
            {
                // horizontal image
                float scaleFactor = (float)w_c / (float)w_i;
                float scaledHeight = h_i * scaleFactor;
                // calculate gap between top of container and top of image
                float filler = Math.Abs(h_c - scaledHeight) / 2;
                X = (int)(X / scaleFactor);
                Y = (int)((Y - filler) / scaleFactor);
            }
            else
            {
                // vertical image
                float scaleFactor = (float)h_c / (float)h_i;
                float scaledWidth = w_i * scaleFactor;
                // calculate gap between left of container and left of image
                float filler = Math.Abs(w_c - scaledWidth) / 2;
                X = (int)((X - filler) / scaleFactor);
                Y = (int)(Y / scaleFactor);
            }
        }
        /// <summary>
        /// Same choice of scale factor as GetUnscaledImgPoint; the example there yields 400x400.
        /// </summary>
        private void GetScaledImageSize(out double w, out double h)
        {
            int w_i, h_i, w_c, h_c;
            w_i = this.picDisplay.Image.Width;
            h_i = this.picDisplay.Image.Height;
            w_c = this.picDisplay.Width;
            h_c = this.picDisplay.Height;

            float imageRatio = (float)w_i / (float)h_i; /// image w/h
            float containerRatio = (float)w_c / (float)h_c; /// container w/h
            float scaleFactor;

            if (imageRatio >= containerRatio)
            {
                // horizontal image
                 scaleFactor = (float)w_c / (float)w_i;
            }
            else
            {
                // vertical image
                 scaleFactor = (float)h_c / (float)h_i;
            }

            h = h_i * scaleFactor;
            w = w_i * scaleFactor;
        }

        /// <summary>
        /// Changes pixels of the bitmap shown in picDisplay itself through GetContrastColor(true),
        /// row first, then column. The column skips the crossing row so that pixel is changed once.
        /// Erasing applies the same transform again at lastX/lastY; a different bitmap resets them
        /// so a new image is not touched at old positions.
        /// </summary>
        internal void DrawCrossHairs(int X, int Y, bool bOnlyRevert = false)
        {
            if (crossHairImage != this.picDisplay.Image)
            {
                lastX = -1;
                lastY = -1;
            }
            crossHairImage = (Bitmap)this.picDisplay.Image;

            //erase old pixels
            if (lastX != -1 && lastY != -1)
            {
                for (int x = 0; x < imageWidth; x++)
                {
                    if(imageWidth > x && imageHeight > lastY)
                        crossHairImage.SetPixel(x, lastY, crossHairImage.GetPixel(x, lastY).GetContrastColor(true));
                }
                for (int x = 0; x < imageHeight; x++)
                {
                    if (x != lastY)
                    {
                        if(imageHeight > x && imageWidth > lastX)
                            crossHairImage.SetPixel(lastX, x, crossHairImage.GetPixel(lastX, x).GetContrastColor(true));
                    }
                }


            }

            // Revert mode leaves no crosshair and forgets the position.
            if (bOnlyRevert)
            {
                lastX = -1;
                lastY = -1;
                picDisplay.Invalidate();
                picDisplay.Update();
                return;
            }
            

            for (int x = 0; x < imageWidth; x++)
            {
                if (imageWidth > x && imageHeight > Y)
                    crossHairImage.SetPixel(x, Y, crossHairImage.GetPixel(x, Y).GetContrastColor(true));
            }
            for (int x = 0; x < imageHeight; x++)
            {
                if (x != Y)
                {
                    if (imageHeight > x && imageWidth > X)
                        crossHairImage.SetPixel(X, x, crossHairImage.GetPixel(X, x).GetContrastColor(true));
                }
            }

            
            
            picDisplay.Invalidate();
            picDisplay.Update();
            lastX = X;
            lastY = Y;
        }

        /// <summary>
        /// Vertical profile reads column X for every image row, horizontal reads row Y for every
        /// image column, both through the data ratios and scaled by sidePanelScale. E.g. flux 50 at
        /// scale 0.5 gives 25; Convert.ToInt32 rounds halves to even.
        /// </summary>
        private void GetLineValues(double[,] fluxData, int X, int Y, ref int[] lineValuesHorizontal, ref int[] lineValuesVertical)
        {
            for (long x = 0; x < imageHeight; x++)
            {
                if (imageHeight > x && imageWidth >X)
                    lineValuesVertical[x] = Convert.ToInt32((fluxData[(long)Math.Floor(((double)(X)) / imageToDataRatioX), (long)Math.Floor(((double)(x)) / imageToDataRatioY)] * sidePanelScale));
                else
                    lineValuesVertical[x] = 0;
            }
            for (long x = 0; x < imageWidth; x++)
            {
                if (imageWidth > x && imageHeight > Y)
                    lineValuesHorizontal[x] = Convert.ToInt32((fluxData[(long)Math.Floor(((double)(x)) / imageToDataRatioX), (long)Math.Floor(((double)(Y)) / imageToDataRatioY)] * sidePanelScale));
                else
                    lineValuesHorizontal[x] = 0;
            }
        }
        /// <summary>
        /// Plots each profile value as a distance from the strip's bottom (horizontal) or right
        /// edge (vertical), so larger flux draws higher or further left. E.g. height 60 and value
        /// 60 plot at y 0; Abs folds values above the strip back inside.
        /// </summary>
        private void UpdateSidePanels(ref int[] lineValuesHorizontal, ref int[] lineValuesVertical)
        {
            // The profile bitmaps are created at the image size, made again when a later image
            // has another size, and reused otherwise. The picture boxes stretch them to fit.
            if (this.picHorizontal.Image == null || this.picHorizontal.Image.Width != imageWidth)
                this.picHorizontal.Image = new Bitmap(imageWidth, this.picHorizontal.Height);
            if (this.picVertical.Image == null || this.picVertical.Image.Height != imageHeight)
                this.picVertical.Image = new Bitmap(this.picVertical.Width, imageHeight);

            bmpHorizontal = (Bitmap)this.picHorizontal.Image;
            bmpVertical = (Bitmap)this.picVertical.Image;

            g = Graphics.FromImage(bmpHorizontal);
            g.Clear(FX64_Colors.BackColor);

            pen = new Pen(FX64_Colors.ForeColor);
            points = new List<Point>();

            for (int i = 0; i < lineValuesHorizontal.Length; i++)
            {
                points.Add(new Point(i, Math.Abs(picHorizontal.Height - lineValuesHorizontal[i])));
            }

            g.DrawLines(pen, points.ToArray());

            g = Graphics.FromImage(bmpVertical);
            g.Clear(FX64_Colors.BackColor);

            points = new List<Point>();

            for (int i = 0; i < lineValuesVertical.Length; i++)
            {
                points.Add(new Point(Math.Abs(picVertical.Width - lineValuesVertical[i]), i));
            }

            g.DrawLines(pen, points.ToArray());
            this.picVertical.Invalidate();
            this.picVertical.Update();
            this.picHorizontal.Invalidate();
            this.picHorizontal.Update();
        }
        
        /// <summary>
        /// Panel is shown first because UpdateSideBarsAndAxis only positions it while visible.
        /// </summary>
        private void picDisplay_MouseEnter(object sender, EventArgs e)
        {
            pnlvalues.Visible = true;
            MouseOverImageHandler?.Invoke(this.picDisplay.PointToClient(Control.MousePosition).X, this.picDisplay.PointToClient(Control.MousePosition).Y);
        }

        private void picDisplay_MouseLeave(object sender, EventArgs e)
        {
            // Cursor is now outside the image, so the update falls back to the centre and the
            // crosshair moves there.
            pnlvalues.Visible = false;
            MouseOverImageHandler?.Invoke(this.picDisplay.PointToClient(Control.MousePosition).X, this.picDisplay.PointToClient(Control.MousePosition).Y);
        }

        private void picDisplay_MouseMove(object sender, MouseEventArgs e)
        {
            MouseOverImageHandler?.Invoke(this.picDisplay.PointToClient(Control.MousePosition).X, this.picDisplay.PointToClient(Control.MousePosition).Y);
        }

        /// <summary>
        /// Refreshes the display for the coordinate, then divides by the data ratios to get the
        /// data cell. Index 0 on either axis counts as outside, leaving the default strings.
        /// Statistic error is 1/sqrt(hits), e.g. 100 hits give "1.00000e-1".
        /// </summary>
        public void GetValueAtCoord(int coordX, int coordY, out string fluxAtPixel, out string statisticError)
        {
            UpdateSideBarsAndAxis(coordX, coordY);
            fluxAtPixel = "invalid coordinates";
            statisticError = "0 hits on pixel";
            if (imageToDataRatioX != 1)
                coordX = (int)((double)coordX / imageToDataRatioX);
            if (imageToDataRatioY != 1)
                coordY = (int)((double)coordY / imageToDataRatioY);

            if (coordX < fluxdata.GetLength(0) && coordX > 0 && coordY < fluxdata.GetLength(1) && coordY > 0)
            {
                double valXYFlux = fluxdata[coordX, coordY];

                frmDetectorOCL parent = this.ParentForm as frmDetectorOCL;
                double pixelSize = parent.pixelsize;

                double hitsOnPixel = hitdata[coordX, coordY];

                if (hitsOnPixel > 0)
                {
                    statisticError = string.Format("{0:0.00000e+0}", 1 / Math.Sqrt(hitsOnPixel));
                }

                if (parent.SelectedPlotType == frmDetectorOCL.PlotType.Illuminance)
                {
                    fluxAtPixel = string.Format("{0:0.00000e+0}", parent.GetLumen(valXYFlux) / parent.GetArea(pixelSize)) + " " + parent.IlluminanceUOM + "/" + parent.AreaUOM;
                }
                else
                {
                    fluxAtPixel = string.Format("{0:0.00000e+0}", parent.GetWatt(valXYFlux) / parent.GetArea(pixelSize)) + " " + parent.IrradianceUOM + "/" + parent.AreaUOM;
                }
            }
        }

        /// <summary>
        /// Invalidates on resize; the zoomed image is redrawn at the new size.
        /// </summary>
        private void picDisplay_Resize(object sender, EventArgs e)
        {
            this.picDisplay.Invalidate();
        }

        #region set colors
        /// <summary>
        /// Colours are applied to this control and, through recursecontrols, to every nested
        /// control.
        /// </summary>
        public void SetColors(System.Drawing.Color ForeColor, System.Drawing.Color BackColor)
        {
            this.ForeColor = ForeColor;
            this.BackColor = BackColor;

            recursecontrols(this, ForeColor, BackColor);
            this.Invalidate();
        }
        /// <summary>
        /// Labels, check boxes and radio buttons switch to GDI text rendering; children with their
        /// own SetColors get it called, and recursion still visits their children afterwards.
        /// </summary>
        private void recursecontrols(Control parentControl, Color foreColor, Color backColor)
        {
            foreach (Control c in parentControl.Controls)
            {
                c.ForeColor = foreColor;
                c.BackColor = backColor;

                if (c is Label) (c as Label).UseCompatibleTextRendering = false;
                if (c is CheckBox) (c as CheckBox).UseCompatibleTextRendering = false;
                if (c is RadioButton) (c as RadioButton).UseCompatibleTextRendering = false;

                if (c is FX64_IDisplayColors)
                    (c as FX64_IDisplayColors).SetColors(foreColor, backColor);

                if (c.Controls != null)
                    recursecontrols(c, foreColor, backColor);
            }
        }
        #endregion
    }
}
