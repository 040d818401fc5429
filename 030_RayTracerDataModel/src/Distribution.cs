/*
 * Accumulates 2D points into a grid of doubles, then smooths, rescales, exports or combines it.
 * The constructor fixes the grid size and the world extents it covers. Add maps each point's X and
 * Y to a cell, merges its W value according to the function type, and tracks the smallest and
 * largest cell value seen. Average and Normalize rewrite the cells in place using that tracked
 * range. Export writes the grid as text or through an image writer, and the operators build new
 * grids with the left operand's geometry.
 */
using System;
using System.Linq;
using System.IO;

namespace RayTracerDataModel
{
    public class Distribution
    {

        private Point2d pixels; // pixel dimension of matrix
        private DistributionFunctionType functionType; // how to decides value between sampling points (e.g. sum of values of points)

        private Point2d minExtents; // minimum extents of output
        private Point2d maxExtents;
        private Point2d steps; // steps between pixels

        /// <summary>
        /// Indexed [row, column], sized [YPix, XPix]; row 0 holds the largest Y because Add counts
        /// rows down from the top.
        /// </summary>
        private double[,] dData; // data for distribution (could be data within (maybe 2d) slice)

        /// <summary>
        /// Both start at opposite infinities and change only in Add and the operators, so MinVal
        /// stays positive infinity until something is added; cells that Add never touches stay 0
        /// without counting toward the range.
        /// </summary>
        private double minVal; // minimum value in final data (double and integer)
        private double maxVal; // maximum value in final data


        public Distribution(Point2d _pixels, Point2d _minExtents, Point2d _maxExtents, DistributionFunctionType _functionType)
        {
            this.pixels = new Point2d(_pixels.X, _pixels.Y);
            this.functionType = _functionType;

            minExtents = _minExtents;
            maxExtents = _maxExtents;
            // Example: extents 0..10 over 10 pixels give a step of 1.00000000001, so a point at
            // exactly 10 maps to (int)9.99999999999 = 9, the last column, rather than 10, which
            // lies outside the array.
            steps = new Point2d((maxExtents.X - minExtents.X + 1E-10) / XPix, (maxExtents.Y - minExtents.Y + 1E-10) / YPix); // do not remove +1E-10 !! (the maximum value is generating bug when addind to data)

            dData = new double[YPix, XPix];
            for (int i = 0; i < YPix; i++)
            {
                for (int j = 0; j < XPix; j++)
                {
                    dData[i, j] = 0;
                }
            }

            minVal = Double.PositiveInfinity;
            maxVal = Double.NegativeInfinity;
        }


        public int XPix { get { return (int)Math.Round(pixels.X); } }
        public int YPix { get { return (int)Math.Round(pixels.Y); } }

        public double MinVal { get { return minVal; } }
        public double MaxVal { get { return maxVal; } }

        public Point2d Pixels2d { get { return pixels; } }
        public double[,] DData { get { return dData; } }


        /// <summary>
        /// With safeAdd false the caller must guarantee the point lies inside the extents, since an
        /// out-of-grid index then throws IndexOutOfRangeException instead of being skipped.
        /// </summary>
        public void Add(DifVector point, bool safeAdd = true)
        {
            int x = (int)((point.X.V - minExtents.X) / steps.X);
            // Example: Y extents 0..10 with 10 rows and a point at Y = 2.5 give a truncated offset
            // of 2, so row 10 - 1 - 2 = 7.
            int y = YPix - 1 - (int)((point.Y.V - minExtents.Y) / steps.Y);
            if (safeAdd)
            {
                if (x < 0 || y < 0 || x >= XPix || y >= YPix)
                    return;
            }

            // dfOnlyFirst overwrites a cell only while it still holds 0, so a first W of 0 does
            // not lock the cell; any other type leaves the cell unchanged but still feeds the
            // range check below.
            switch (functionType)
            {
                case DistributionFunctionType.dfSum:
                    dData[y, x] += point.W.V;
                    break;
                case DistributionFunctionType.dfCount:
                    dData[y, x] += 1;
                    break;
                case DistributionFunctionType.dfNotEmpty:
                    dData[y, x] = 1;
                    break;
                case DistributionFunctionType.dfOnlyFirst:
                    if (dData[y, x] == 0)
                        dData[y, x] = point.W.V;
                    break;
                case DistributionFunctionType.dfOnlyLast:
                    dData[y, x] = point.W.V;
                    break;
                default:
                    break;
            }

            // Only the touched cell is checked, so the range covers cells that received points,
            // not the untouched zeros.
            if (minVal > dData[y, x])
                minVal = dData[y, x];
            if (maxVal < dData[y, x])
                maxVal = dData[y, x];
        }

        /// <summary>
        /// Each cell becomes a sum of surrounding cells, weighted by af.Average of their distance
        /// in cells, and the sums are then stretched back into the MinVal..MaxVal range the grid
        /// already had. The method returns unchanged when af.IsAveraged() is true. Each cell visits
        /// a window as wide as the whole grid, so the cost grows with the square of the cell count.
        /// </summary>
        public void Average(Func<double, double, double> function, double averageParam)
        {
            AverageFunctions af = new AverageFunctions(function, averageParam);
            if (af.IsAveraged()) // no averging
                return;

            double max = Double.NegativeInfinity;
            double min = Double.PositiveInfinity;

            // A separate array keeps every sum reading original values rather than ones already
            // smoothed in this pass.
            double[,] newdata=new double[YPix,XPix];
            for (int i = 0; i < XPix; i++)
            {
                for (int j = 0; j < YPix; j++)
                {
                    newdata[j,i] = 0;
                    // With XPix = 4, column i reads columns i-2 through i+2; GetDoubleSafe returns
                    // 0 for cells outside the grid.
                    for (int k = i - XPix / 2; k <= i + XPix - XPix / 2; k++)
                    {
                        for (int l = j - YPix / 2; l <= j + YPix - YPix / 2; l++)
                        {
                            double dist = Math.Sqrt((i - k) * (i - k) + (j - l) * (j - l));
                            newdata[j,i] += af.Average(dist) * GetDoubleSafe(l, k);
                        }
                    }

                    if (newdata[j,i] > max)
                        max = newdata[j,i];
                    if (newdata[j,i] < min)
                        min = newdata[j,i];
                }
            }

            for (int i = 0; i < XPix; i++)
            {
                for (int j = 0; j < YPix; j++)
                {
                    // A flat result is stored unscaled to avoid dividing by zero; otherwise the
                    // smallest sum becomes MinVal and the largest MaxVal.
                    if (min >= max)
                        dData[j,i]=newdata[j,i];
                    else dData[j, i] = (newdata[j, i] - min) / (max - min) * (maxVal - minVal) + minVal;
                }
            }
        }

        /// <summary>
        /// Maps MinVal to normalize_min and MaxVal to normalize_max, or the reverse when inverse is
        /// set. Example: MinVal 2, MaxVal 6 and a target of 0..1 give q = 0.25, so a cell of 4
        /// becomes 0.5 either way, while 6 becomes 1, or 0 when inverted. MinVal and MaxVal are not
        /// updated afterwards.
        /// </summary>
        public void Normalize(double normalize_min, double normalize_max, bool inverse) // normalized to normalize_min..normalize_max (or inversed)
        {
            if (normalize_max <= normalize_min)
                return;

            double q = (normalize_max - normalize_min) / (maxVal - minVal);
            for (int i = 0; i < XPix; i++)
            {
                for (int j = 0; j < YPix; j++) 
                {
                    if (!inverse)
                        dData[j, i] = (dData[j, i] - minVal) * q + normalize_min;
                    else dData[j,i] = (maxVal-dData[j,i]) * q + normalize_min;
                }
            }
        }

        public double GetDoubleSafe(int j, int i, double normalize_min=0)
        {
            if (i < 0 || j < 0 || i >= XPix || j >= YPix)
                return normalize_min; // NaN would be better (would cause wrong texture images -> colors depned on how inverse == false or true

            return dData[j, i];
        }
        public void SetDoubleSafe(double value, int j, int i)
        {
            if (i < 0 || j < 0 || i >= XPix || j >= YPix)
                return;
            dData[j,i] = value;
        }

        /// <summary>
        /// The extension, compared without regard to case, picks the format: .txt writes one line
        /// per row from the top, .din writes an extents header and then one line per column,
        /// .ppm/.pgm and .bmp go to image writers scaled by MinVal..MaxVal, and anything else
        /// throws NotSupportedException.
        /// </summary>
        public void Export(PlotColorScale plotScale, string fname="temp.txt", DistributionOutputFormat disFormat=DistributionOutputFormat.doRawText)
        {
            System.Globalization.CultureInfo cult = System.Globalization.CultureInfo.InvariantCulture;


            TextWriter tw;
            int w = (int)pixels.X;
            int h = (int)pixels.Y;

            if (fname.EndsWith(".txt", true, cult))
            {
                tw = new StreamWriter(fname);

                for (int i = 0; i < h; i++)
                {
                    for (int j = 0; j < w; j++)
                    {
                        // The format gives five decimals in scientific notation with the invariant
                        // culture, so 1234.5 is written as 1.23450E+03.
                        tw.Write(dData[i, j].ToString("0.00000E+00", cult) + ' ');
                    }
                    tw.Write('\n');
                }
                tw.Close();
            }
            else
                if (fname.EndsWith(".din", true, cult))
                {
                    tw = new StreamWriter(fname);

                    tw.WriteLine("DISPLAY 0 =Geometrical Ray SPOTS");
                    tw.WriteLine("\"Z\" " + 0 + " \"FLUX / UNIT-AREA\",");
                    tw.WriteLine("\"X\" " + minExtents.X.ToString("0.00000E+00", cult) + " " + maxExtents.X.ToString("0.00000E+00", cult) + " " + w + ",");
                    tw.WriteLine("\"Y\" " + minExtents.Y.ToString("0.00000E+00", cult) + " " + maxExtents.Y.ToString("0.00000E+00", cult) + " " + h);
                    tw.WriteLine("$FAST " + h + " " + w);

                    // The outer loop runs over columns, so each line holds one column from the top
                    // row down, the transpose of the .txt layout.
                    for (int j = 0; j < w; j++)
                    {
                        for (int i = 0; i < h; i++)
                        {
                            tw.Write(dData[i, j].ToString("0.00000E+00", cult) + ' ');
                        }
                        tw.Write('\n');
                    }
                    tw.Close();
                }
                else
                {
                    ImageWriter writer;
                    if (fname.EndsWith(".ppm", true, cult) || fname.EndsWith(".pgm", true, cult))
                        writer = new PPM(fname, h, w, plotScale, 65535, 1);
                    else
                        if (fname.EndsWith(".bmp", true, cult))
                            writer = new BMP(fname, h, w, plotScale, 65535, 1);
                        else throw new NotSupportedException("other file formats not supported");

                    // Doubling widens a zero-width range for the writer; it changes the MaxVal
                    // field itself, so later calls see the doubled value.
                    if (maxVal == minVal)
                        maxVal *= 2;

                    writer.Write(dData, minVal, maxVal);
                    writer.Close();
                }
        }

        /// <summary>
        /// b must have at least a's dimensions, or indexing throws IndexOutOfRangeException. Unlike
        /// Add, these operators compute the range over every cell, zeros included.
        /// </summary>
        public static Distribution operator +(Distribution a, Distribution b)
        {
            Distribution c = new Distribution(a.pixels, a.minExtents, a.maxExtents, a.functionType);

            int w = (int)a.pixels.X;
            int h = (int)a.pixels.Y;

            for (int i = 0; i < w; i++)
            {
                for (int j = 0; j < h; j++)
                {
                    c.dData[j, i] = a.dData[j, i] + b.dData[j, i];

                    if (c.dData[j, i] > c.maxVal)
                        c.maxVal = c.dData[j, i];
                    if (c.dData[j, i] < c.minVal)
                        c.minVal = c.dData[j, i];
                }
            }
            return c;
        }

        public static Distribution operator -(Distribution a, Distribution b)
        {
            Distribution c = new Distribution(a.pixels, a.minExtents, a.maxExtents, a.functionType);

            int w = (int)a.pixels.X;
            int h = (int)a.pixels.Y;

            for (int i = 0; i < w; i++)
            {
                for (int j = 0; j < h; j++)
                {
                    c.dData[j, i] = a.dData[j, i] - b.dData[j, i];

                    if (c.dData[j, i] > c.maxVal)
                        c.maxVal = c.dData[j, i];
                    if (c.dData[j, i] < c.minVal)
                        c.minVal = c.dData[j, i];
                }
            }
            return c;
        }

        /// <summary>
        /// The range is recomputed from the scaled cells, so a negative scale correctly swaps which
        /// cells hold the extremes.
        /// </summary>
        public static Distribution operator *(Distribution a, double scale)
        {
            Distribution c = new Distribution(a.pixels, a.minExtents, a.maxExtents, a.functionType);

            int w = (int)a.pixels.X;
            int h = (int)a.pixels.Y;

            for (int i = 0; i < w; i++)
            {
                for (int j = 0; j < h; j++)
                {
                    c.dData[j, i] = a.dData[j, i] * scale;

                    if (c.dData[j, i] > c.maxVal)
                        c.maxVal = c.dData[j, i];
                    if (c.dData[j, i] < c.minVal)
                        c.minVal = c.dData[j, i];
                }
            }
            return c;
        }

        public static Distribution operator *(double scale, Distribution a)
        {
            Distribution c = new Distribution(a.pixels, a.minExtents, a.maxExtents, a.functionType);

            int w = (int)a.pixels.X;
            int h = (int)a.pixels.Y;

            for (int i = 0; i < w; i++)
            {
                for (int j = 0; j < h; j++)
                {
                    c.dData[j, i] = a.dData[j, i] * scale;

                    if (c.dData[j, i] > c.maxVal)
                        c.maxVal = c.dData[j, i];
                    if (c.dData[j, i] < c.minVal)
                        c.minVal = c.dData[j, i];
                }
            }
            return c;
        }

        public static Distribution operator /(Distribution a, double scale)
        {
            Distribution c = new Distribution(a.pixels, a.minExtents, a.maxExtents, a.functionType);

            int w = (int)a.pixels.X;
            int h = (int)a.pixels.Y;

            for (int i = 0; i < w; i++)
            {
                for (int j = 0; j < h; j++)
                {
                    c.dData[j, i] = a.dData[j, i] / scale;

                    if (c.dData[j, i] > c.maxVal)
                        c.maxVal = c.dData[j, i];
                    if (c.dData[j, i] < c.minVal)
                        c.minVal = c.dData[j, i];
                }
            }
            return c;
        }
    }
}
