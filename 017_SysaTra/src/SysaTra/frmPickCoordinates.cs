/*
 * Shows a detector image and lets the user click either one point or two corners of a rectangle,
 * whose picture-box coordinates are read through Point1 and Point2. Mouse moves call
 * DrawCrossHairs, which draws into the displayed Bitmap by inverting pixels: a crosshair while the
 * first point is pending, or a rectangle from Point1 while the second is pending. Inverting a
 * pixel twice restores it, so each call first re-inverts the shape recorded at lastX/lastY. Clicks
 * and leaving the picture box call it with bOnlyRevert, which erases the shape and clears
 * lastX/lastY. SetPoint1 chooses both the shape drawn and the point the next click sets.
 */
using RayTracerOpenCL;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SysaTra
{
    public partial class frmPickCoordinates : TORDARIX_FormWithAntiAlias, TORDARIX_IDisplayColors
    {
        /// <summary>
        /// Supplies the grid size and the three images; the constructor dereferences it, and
        /// OnShown and the image-type handler read it later.
        /// </summary>
        private DetectorData currentDetectorData = null;
        /// <summary>
        /// bLoading stays true until OnShown has shown the first image; when bPickSinglePoint is
        /// true, SetPoint1 stays true after every click, so only Point1 is ever set.
        /// </summary>
        private Boolean bPickSinglePoint = true, bLoading = true;

        public Point Point2
        {
            get { return point2; }
            // Assigning the property rather than the field keeps the label text in step with the
            // stored point.
            set { point2 = value; lblPoint2.Text = "Point2: X: " + point2.X + " Y: " + point2.Y; }
        }

        public Point Point1
        {
            get { return point1; }
            set { point1 = value; lblPoint1.Text = "Point1: X: " + point1.X + " Y: " + point1.Y; }
        }

        public frmPickCoordinates(DetectorData currentDetectorData, Boolean bPickSinglePoint)
        {
            InitializeComponent();

            this.SetColors();

            this.currentDetectorData = currentDetectorData;
            this.bPickSinglePoint = bPickSinglePoint;

            if (bPickSinglePoint)
                lblPoint2.Visible = false;

            Point1 = new Point(0, 0);
            // The defaults span the whole grid, e.g. a 200 x 100 grid gives Point1 (0,0) and
            // Point2 (200,100), which is what the properties return if OK is pressed without any
            // click.
            Point2 = new Point(currentDetectorData.GridWidth, currentDetectorData.GridHeight);

            // These bound every drawing loop in DrawCrossHairs to the grid size, replacing the 512
            // defaults.
            imageHeight = currentDetectorData.GridHeight;
            imageWidth = currentDetectorData.GridWidth;
        }

        protected override void OnShown(EventArgs e)
        {
            InitializeLanguage();

            base.OnShown(e);
            pnlImageContainer.Image = (Image)currentDetectorData.ColorfulImage;
            // bLoading is cleared only after the first image is in place, so
            // imagetype_CheckedChanged does nothing before this point.
            bLoading = false;
        }

        public void InitializeLanguage()
        {
            // Only the value "Deutsch" changes texts; any other value keeps the designer's English
            // texts.
            if (frmRayData.language == "Deutsch")
            {
                this.radWatt.Text = "Bestrahlung (Graustufen)";
                this.radLumen.Text = "Beleuchtung (Graustufen)";
                this.radColor.Text = "Lichtfarben";

                this.lblPoint1.Text = "Punkt 1: Nicht ausgewählt";
                this.lblPoint2.Text = "Punkt 2: Nicht ausgewählt";

                this.cmdCancel.Text = "Abbruch";

                this.Text = "SysaTra - Detektorkoordinaten auswählen";
            }
        }

        public void SetColors()
        {
            this.ForeColor = TORDARIX_Colors.ForeColor;
            this.BackColor = TORDARIX_Colors.BackColor;

            // Theme colours are applied to the form first, then to every nested control.
            recursecontrols(this, TORDARIX_Colors.ForeColor, TORDARIX_Colors.BackColor);

            this.Invalidate();
        }

        /// <summary>
        /// Colours are applied recursively so that nested controls and any TORDARIX_IDisplayColors
        /// child pick up the theme. The foreColor and backColor parameters are passed down but not
        /// used for assignment.
        /// </summary>
        private void recursecontrols(Control parentControl, Color foreColor, Color backColor)
        {
            foreach (Control childControl in parentControl.Controls)
            {
                childControl.ForeColor = TORDARIX_Colors.ForeColor;
                childControl.BackColor = TORDARIX_Colors.BackColor;

                if (childControl is Label)
                {
                    ((Label)childControl).UseCompatibleTextRendering = false;
                }

                if (childControl is CheckBox)
                {
                    ((CheckBox)childControl).UseCompatibleTextRendering = false;
                }

                if (childControl is RadioButton)
                {
                    ((RadioButton)childControl).UseCompatibleTextRendering = false;
                }

                if (childControl is TORDARIX_IDisplayColors)
                {
                    ((TORDARIX_IDisplayColors)childControl).SetColors();
                }

                if (childControl.Controls != null)
                {
                    recursecontrols(childControl, foreColor, backColor);
                }
            }
        }

        private void imagetype_CheckedChanged(object sender, EventArgs e)
        {
            // Changes are ignored until OnShown has set the first image.
            if(bLoading)
                return;

            // Each radio button maps to one image; DrawCrossHairs then draws into whichever image
            // is currently shown.
            if (radColor.Checked)
            {
                pnlImageContainer.Image = (Image)currentDetectorData.ColorfulImage;
            }
            else if (radLumen.Checked)
            {
                pnlImageContainer.Image = (Image)currentDetectorData.LumenGrayImage;
            }
            else if (radWatt.Checked)
            {
                pnlImageContainer.Image = (Image)currentDetectorData.GrayscaleImage;
            }
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            // Setting DialogResult before Close gives a ShowDialog caller the outcome.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }


        /// <summary>
        /// Rectangle bounds recomputed on every DrawCrossHairs call in rectangle mode, first for
        /// erasing and then for drawing.
        /// </summary>
        private int x1, x2, y1, y2;

        /// <summary>
        /// True: the next click sets Point1 and moves draw a crosshair. False: the next click sets
        /// Point2 and moves draw a rectangle from Point1.
        /// </summary>
        Boolean SetPoint1 = true;

        private void pnlImageContainer_MouseMove(object sender, MouseEventArgs e)
        {
            // The cursor is converted from screen to picture-box client coordinates, which
            // DrawCrossHairs uses directly as bitmap pixel coordinates.
            lblCurrent.Text = "Current Coordinate: X: " + pnlImageContainer.PointToClient(Control.MousePosition).X + " Y: " + pnlImageContainer.PointToClient(Control.MousePosition).Y;
            lblCurrent.Invalidate();
            DrawCrossHairs(pnlImageContainer.PointToClient(Control.MousePosition).X, pnlImageContainer.PointToClient(Control.MousePosition).Y);
        }
        
        private void pnlImageContainer_MouseDown(object sender, MouseEventArgs e)
        {
            if (SetPoint1)
            {
                // Point1 is set, then the crosshair is erased while SetPoint1 is still true.
                // DrawCrossHairs picks the shape to erase from SetPoint1, so flipping the flag
                // first would erase a rectangle that was never drawn.
                Point1 = pnlImageContainer.PointToClient(Control.MousePosition);
                DrawCrossHairs(pnlImageContainer.PointToClient(Control.MousePosition).X, pnlImageContainer.PointToClient(Control.MousePosition).Y, true);

                // In two-point mode this switches to rectangle mode; in single-point mode it stays
                // true, so every click replaces Point1.
                SetPoint1 = bPickSinglePoint;
            }
            else
            {
                // Same order as above: the rectangle is erased using Point1 and lastX/lastY before
                // SetPoint1 returns to true.
                Point2 = pnlImageContainer.PointToClient(Control.MousePosition);
                DrawCrossHairs(pnlImageContainer.PointToClient(Control.MousePosition).X, pnlImageContainer.PointToClient(Control.MousePosition).Y, true);
                SetPoint1 = true;
            }
        }

        /// <summary>
        /// -1 means nothing is currently drawn, so the next call skips the erase step.
        /// </summary>
        int lastX = -1, lastY = -1;
        int imageWidth = 512, imageHeight = 512;
        Point point1;
        Point point2;
        Bitmap crossHairImage = null;

        /// <summary>
        /// Erases the previous shape by inverting its pixels again. Unless bOnlyRevert is set, it
        /// then draws the new shape at (X,Y) and records it in lastX/lastY. With bOnlyRevert it
        /// resets them to -1 and returns. Invalidate followed by Update repaints the picture box at
        /// once rather than waiting for the next paint.
        /// </summary>
        internal void DrawCrossHairs(int X, int Y, Boolean bOnlyRevert = false)
        {
            crossHairImage = (Bitmap)pnlImageContainer.Image;
            int i;

            if (SetPoint1)
            {
                if (lastX != -1 && lastY != -1)
                {
                    for (i = 0; i < imageWidth; i++)
                    {
                        // Lines are drawn only for 0 < coordinate < image size, so row 0, column 0
                        // and cursor positions beyond the grid leave the bitmap untouched.
                        if (imageWidth > i && imageHeight > lastY && lastY > 0)
                        {
                            crossHairImage.SetPixel(i, lastY, Extension.GetContrastColor(crossHairImage.GetPixel(i, lastY)));
                        }
                    }

                    for (i = 0; i < imageHeight; i++)
                    {
                        // Skipping the row the horizontal line already inverted keeps the crossing
                        // pixel from being inverted twice, which would restore it and leave a gap.
                        if (i != lastY)
                        {
                            if (imageHeight > i && imageWidth > lastX && lastX > 0)
                            {
                                crossHairImage.SetPixel(lastX, i, Extension.GetContrastColor(crossHairImage.GetPixel(lastX, i)));
                            }
                        }
                    }

                }

                //revert image changes
                if (bOnlyRevert)
                {
                    lastX = -1;
                    lastY = -1;

                    pnlImageContainer.Invalidate();
                    pnlImageContainer.Update();
                    return;
                }

                //redraw image
                for (i = 0; i < imageWidth; i++)
                {
                    if (imageWidth > i && imageHeight > Y && Y > 0)
                    {
                        crossHairImage.SetPixel(i, Y, Extension.GetContrastColor(crossHairImage.GetPixel(i, Y)));
                    }
                }

                for (i = 0; i < imageHeight; i++)
                {
                    if (i != Y)
                    {
                        if (imageHeight > i && imageWidth > X && X > 0)
                        {
                            crossHairImage.SetPixel(X, i, Extension.GetContrastColor(crossHairImage.GetPixel(X, i)));
                        }
                    }
                }
            }
            else
            {
                if (lastX != -1 && lastY != -1)
                {
                    //revert image last
                    x1 = point1.X < lastX ? point1.X : lastX;
                    // x1/x2 and y1/y2 are the min and max of Point1 and the last cursor position,
                    // so dragging left or up still works, e.g. Point1 (50,40) and last (20,70)
                    // give x 20..50 and y 40..70.
                    x2 = point1.X < lastX ? lastX : point1.X;

                    y1 = point1.Y < lastY ? point1.Y : lastY;
                    y2 = point1.Y < lastY ? lastY : point1.Y;

                    // Top and bottom edges run from x1 to x2-1 and the sides from y1 to y2-1.
                    // These are the same bounds used when the rectangle was drawn, so each pixel
                    // is inverted back.
                    for (i = x1; i < x2; i++)
                    {
                        if (imageWidth > i && imageHeight > lastY && lastY > 0)
                        {
                            crossHairImage.SetPixel(i, y1, Extension.GetContrastColor(crossHairImage.GetPixel(i, y1)));
                            crossHairImage.SetPixel(i, y2, Extension.GetContrastColor(crossHairImage.GetPixel(i, y2)));
                        }
                    }
                    for (i = y1; i < y2; i++)
                    {
                        if (imageHeight > i && imageWidth > lastX && lastX > 0)
                        {
                            crossHairImage.SetPixel(x1, i, Extension.GetContrastColor(crossHairImage.GetPixel(x1, i)));
                            crossHairImage.SetPixel(x2, i, Extension.GetContrastColor(crossHairImage.GetPixel(x2, i)));
                        }
                    }
                }

                //revert image changes
                if (bOnlyRevert)
                {
                    lastX = -1;
                    lastY = -1;

                    pnlImageContainer.Invalidate();
                    pnlImageContainer.Update();
                    return;
                }

                //redraw image
               
                x1 = point1.X < X ? point1.X : X;
                // The new rectangle runs from Point1 to the cursor, ordered by the same min/max
                // rule.
                x2 = point1.X < X ? X : point1.X;

                y1 = point1.Y < Y ? point1.Y : Y;
                y2 = point1.Y < Y ? Y : point1.Y;

                for (i = x1; i < x2; i++)
                {
                    if (imageWidth > i && imageHeight > Y && Y > 0)
                    {
                        crossHairImage.SetPixel(i, y1, Extension.GetContrastColor(crossHairImage.GetPixel(i, y1)));
                        crossHairImage.SetPixel(i, y2, Extension.GetContrastColor(crossHairImage.GetPixel(i, y2)));
                    }
                }
                for (i = y1; i < y2; i++)
                {
                    if (imageHeight > i && imageWidth > X && X > 0)
                    {
                        crossHairImage.SetPixel(x1, i, Extension.GetContrastColor(crossHairImage.GetPixel(x1, i)));
                        crossHairImage.SetPixel(x2, i, Extension.GetContrastColor(crossHairImage.GetPixel(x2, i)));
                    }
                }
            }

            pnlImageContainer.Invalidate();
            pnlImageContainer.Update();

            // The recorded position is what the next call erases.
            lastX = X;
            lastY = Y;
        }

        private void pnlImageContainer_MouseLeave(object sender, EventArgs e)
        {
            // Leaves the image unmarked once the cursor is outside the picture box.
            DrawCrossHairs(pnlImageContainer.PointToClient(Control.MousePosition).X, pnlImageContainer.PointToClient(Control.MousePosition).Y, true);
        }
    }

    public static class Extension
    {
        /// <summary>
        /// With bXORColor, each channel is inverted and alpha is set to 255, e.g. (10,200,255)
        /// becomes (245,55,0). Inverting again restores the original RGB, which DrawCrossHairs
        /// relies on to erase shapes.
        /// </summary>
        public static Color GetContrastColor(this Color baseColor, bool bXORColor = true)
        {
            if (bXORColor)
            {
                return Color.FromArgb(255 - baseColor.R, 255 - baseColor.G, 255 - baseColor.B);
            }
            else
            {
                // Returns White when R and G are each at most 128 and R+G+B is below 384;
                // otherwise Black, e.g. (100,100,200) sums to 400 and gives Black.
                if (baseColor.R <= 128 && baseColor.G <= 128 && (baseColor.R + baseColor.B + baseColor.G) < 384)
                    return Color.White;
                else
                    return Color.Black;
            }
        }
    }
}
