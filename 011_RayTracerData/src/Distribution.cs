/*
 * Turns scattered point samples into a 2D grid of doubles and writes that grid out as text,
 * ASAP-style text or an image. DistributionFunction methods turn one point's property values into
 * a pixel contribution. Distribution maps each point's X and Y onto a pixel column and row inside
 * an extents box, merges the contribution according to an output mode, and records the lowest and
 * highest values it writes. Normalize, Average and image export all read those recorded bounds.
 * Each constructor sets the extents and allocates the zeroed grid before any point is added,
 * because both Add methods divide by the step sizes and index the array.
 */
using System;
using System.Linq;
using System.IO;
using System.Globalization;
using RTMath;
using RTOptics;

namespace RayTracerData
{
    /// <summary>
    /// Pixel-contribution functions that share one signature, so Distribution.Add and Append can
    /// take any of them as a delegate; each reads the point, the property values, the coefficients
    /// and the pixel area as it needs.
    /// </summary>
    public static class DistributionFunction
    {
        /// <summary>
        /// Uses only the first property value as the contribution; the point, coefficients and
        /// pixel area play no part.
        /// </summary>
        public static double Flux(Vector point, double[] propertyValues, double[] coefficients, double pixelSize)
        {
            return propertyValues[0];
        }

        /// <summary>
        /// Hands the first property value and the pixel area to RadiometricQuantities.Irradiance;
        /// the coefficients are not read, which is why irradiance callers pass null.
        /// </summary>
        public static double Irradiance(Vector point, double[] propertyValues, double[] coefficients, double pixelSize)
        {
            return RadiometricQuantities.Irradiance(propertyValues[0], pixelSize);
        }

        /// <summary>
        /// Treats the point's X and Y as sines and turns them into horizontal and vertical angles
        /// in radians with Asin before handing them to RadiometricQuantities; X or Y outside -1..1
        /// gives NaN angles.
        /// </summary>
        public static double RadiantIntensityHVAngles(Vector point, double[] propertyValues, double[] coefficients, double pixelSize)
        {
            return RadiometricQuantities.RadiantIntensity(propertyValues[0], Math.Asin(point.X), Math.Asin(point.Y), point.Z, pixelSize);
        }

        /// <summary>
        /// Unlike the angle variant, hands the point's Y and Z straight to RadiometricQuantities as
        /// spherical coordinates, with no conversion.
        /// </summary>
        public static double RadiantIntensitySpherical(Vector point, double[] propertyValues, double[] coefficients, double pixelSize)
        {
            return RadiometricQuantities.RadiantIntensity(propertyValues[0], point.Y, point.Z, pixelSize);
        }

        /// <summary>
        /// First property value minus coefficient 0 times the second property value, clamped at
        /// zero; e.g. values {0.8, 0.5} with coefficient 1.0 give 0.3, and values {0.8, 1.0} give
        /// 0.
        /// </summary>
        public static double ObjectColor(Vector point, double[] propertyValues, double[] coefficients, double pixelSize)
        {
            return Math.Max(0, propertyValues[0] - coefficients[0] * propertyValues[1]);
        }

    }
    /// <summary>
    /// Functions for averaging image pixels values
    /// </summary>
    public class AverageFunctions
    {
        private double averageParam;            // resolution / kernelsize
        /// <summary>
        /// Weight function called as function(distance, averageParam); when the constructor gets
        /// null it uses Constant.
        /// </summary>
        private Func<double, double, double> function;

        /// <summary>
        /// creates appropriate average function
        /// </summary>
        /// <param name="_function">averaging function</param>
        /// <param name="_averageParam">average parameter</param>
        public AverageFunctions(Func<double, double, double> _function = null, double _averageParam = 0.5)
        {
            averageParam = _averageParam;
            if (_function != null)
                function = _function;
            else
                function = Constant;
        }

        /// <returns>true if averaging leaves the image unchanged</returns>
        public bool IsAveraged()
        {
            // Compares delegates by target method, so only the static Constant and Gauss are
            // recognised. With Constant and a parameter below 1, only distance 0 gets a weight
            // (neighbours on the integer grid are at least 1 apart), so each pixel keeps its own
            // value. Gauss and any other function return false.
            if (function == Constant)
                return averageParam < 1;
            if (function == Gauss)
                return false;
            return false;
        }
        /// <param name="dist">distance from average center</param>
        /// <returns>weight of the point in the average (0..1)</returns>
        public double Average(double dist)
        {
            // Weight of a neighbour at the given pixel distance, computed with the stored
            // parameter.
            return function(dist, averageParam);
        }
        /// <summary>
        /// returns 1 / (dist + 1) within distance param, 0 outside
        /// </summary>
        public static double Constant(double dist, double param)
        {
            // Weight falls as 1/(dist+1) out to the radius param and is zero past it; e.g. with
            // param 2, distance 0 gives 1, distance 1 gives 0.5, distance 2 gives 0.333 and
            // distance 2.24 gives 0.
            return (dist <= param) ? (1 / (dist + 1)) : 0;
        }
        /// <summary>
        /// mean 0, standard derivation param
        /// </summary>
        public static double Gauss(double dist, double param)
        {
            // Normal probability density at dist, with param as the standard deviation; it is
            // nonzero at every distance, so every neighbour in the kernel window contributes.
            return 1 / (Math.Sqrt(2 * Math.PI) * param) * Math.Exp(-dist * dist / (2 * param * param));
        }
    }
    /// <summary>
    /// Represents 2D-images
    /// </summary>
    public class Distribution
    {
        private Point pixels;                    // pocet pixelu: x - sirka (nazev je nevhodny, pro velmi velkej pocet bodu nefunguje)
        /// <summary>
        /// Output mode used by the Add overloads that take no explicit mode; it decides how a new
        /// value merges with the value already in the pixel.
        /// </summary>
        private PointPropertyOutputFunctionType functionType;
        private Point minExtents;               // minimalni souradnice obrazu
        private Point maxExtents;               // maximalni souradnice obrazu
        private Point steps;                    // kroky ve smerech X a Y
        /// <summary>
        /// Indexed [row, column]; row 0 holds the largest Y, because Add flips the Y index.
        /// </summary>
        private double[,] dData;                // 2D pole jednotlivejch bodu = obsah bmp be
        /// <summary>
        /// Lowest and highest values written by the Add methods. InitEmptyData sets them to 1e20
        /// and -1e20, so the first write replaces both; pixels that are never written stay 0 and do
        /// not count toward the range.
        /// </summary>
        private double minVal, maxVal;

        #region constructors
        /// <summary>
        /// Empty image whose values are merged with the Ignore mode.
        /// </summary>
        public Distribution(Point _pixels, Point _minExtents, Point _maxExtents)
            : this(_pixels, _minExtents, _maxExtents, PointPropertyOutputFunctionType.Ignore)
        { }
        public Distribution(int _pixels, Point _minExtents, Point _maxExtents)
            : this(_pixels, _minExtents, _maxExtents, PointPropertyOutputFunctionType.Ignore)
        { }

        /// <summary>
        /// Explicit per-axis resolution; extents are set first because InitEmptyData sizes the
        /// array from XPix and YPix.
        /// </summary>
        public Distribution(Point _pixels, Point _minExtents, Point _maxExtents, PointPropertyOutputFunctionType _functionType)
        {
            functionType = _functionType;
            InitExtents(_pixels, _minExtents, _maxExtents);
            InitEmptyData();
        }
        public Distribution(int _pixels, Point _minExtents, Point _maxExtents, PointPropertyOutputFunctionType _functionType)
        {
            functionType = _functionType;
            InitExtents(_pixels, _minExtents, _maxExtents);
            InitEmptyData();
        }

        /// <summary>
        /// Turns the Window2D enum into a Window2DAffine, so the window reaching the next
        /// constructor is never null and only transformPoint decides whether points are
        /// transformed.
        /// </summary>
        public Distribution(PointPropertyContainer ppc, int _pixels, bool transformPoint = false, Window2D window = Window2D.XY,
            PointPropertyOutputFunctionType _functionType = PointPropertyOutputFunctionType.Ignore)
            : this(ppc, _pixels, transformPoint, new Window2DAffine(window), _functionType)
        { }
        /// <summary>
        /// Sizes the image to the container's extents without adding any points; subclasses call
        /// this one and then run their own Append.
        /// </summary>
        public Distribution(PointPropertyContainer ppc, int _pixels, bool transformPoint = false, Window2DAffine window = null,
            PointPropertyOutputFunctionType _functionType = PointPropertyOutputFunctionType.Ignore)
        {
            functionType = _functionType;
            // The extents' eight corners are inverse-transformed, so the box turns with the points.
            Box box = new Box(ppc.Extents);
            // The inverse and forward matrices are passed in swapped order, so the box goes
            // through the same inverse transform that Append applies to each point, and
            // transformed points fall inside the image.
            if (transformPoint && window != null) box.Transform(new Affine(window.Af.MatrixInverse, window.Af.MatrixForward));
            InitExtents(_pixels, box.MinExtents, box.MaxExtents);
            InitEmptyData();
        }

        /// <summary>
        /// Converts the window enum and forwards to the Window2DAffine overload, which builds the
        /// grid and then adds every point.
        /// </summary>
        public Distribution(PointPropertyContainer ppc, int _pixels, Func<Vector, double[], double[], double, double> propertyFunction, double[] coefficients, PointPropertyOutputFunctionType outFunctionType,
            bool transformPoint = false, Window2D window = Window2D.XY, double sliceMin = -1e20, double sliceMax = 1e20)
            : this(ppc, _pixels, propertyFunction, coefficients, outFunctionType, transformPoint, new Window2DAffine(window), sliceMin, sliceMax)
        { }
        public Distribution(PointPropertyContainer ppc, int _pixels, Func<Vector, double[], double[], double, double> propertyFunction, double[] coefficients, PointPropertyOutputFunctionType outFunctionType,
            bool transformPoint = false, Window2DAffine window = null, double sliceMin = -1e20, double sliceMax = 1e20)
            : this(ppc, _pixels, transformPoint, window, outFunctionType)
        {
            // Grid and output mode are set by the chained constructor before any point is added;
            // Append then uses the propertyFunction and coefficients given here.
            Append(ppc, propertyFunction, coefficients, sliceMin, sliceMax, transformPoint, window);
        }
        #endregion constructors

        #region init
        /// <summary>
        /// basic extents inicialization function
        /// </summary>
        /// <param name="_pixels">working resolution in x</param>
        public void InitExtents(int _pixels, Vector _minExtents, Vector _maxExtents)
        {
            // Keeps only X and Y of the vectors; Z is dropped here and used only by the slice test
            // in Append.
            InitExtents(_pixels, new Point(_minExtents.X, _minExtents.Y), new Point(_maxExtents.X, _maxExtents.Y));
        }
        /// <summary>
        /// basic extents inicialization function
        /// </summary>
        /// <param name="_pixels">working resolution</param>
        public void InitExtents(Point _pixels, Point _minExtents, Point _maxExtents)
        {
            pixels = new Point(_pixels);
            // Min and max are sorted per axis, so corners given in any order give a valid box.
            minExtents = new Point(Math.Min(_minExtents.X, _maxExtents.X), Math.Min(_minExtents.Y, _maxExtents.Y));
            maxExtents = new Point(Math.Max(_minExtents.X, _maxExtents.X), Math.Max(_minExtents.Y, _maxExtents.Y));

            // Step = extent width / pixel count. The extra 1e-10 makes a point exactly on
            // maxExtents fall in the last pixel rather than one past it; e.g. width 2 with 200
            // pixels gives a step just above 0.01, and X = max gives index 199.
            steps = new Point((Math.Abs(maxExtents.X - minExtents.X) + 0.0000000001) / this.XPix,
                              (Math.Abs(maxExtents.Y - minExtents.Y) + 0.0000000001) / this.YPix);
        }

        /// <summary>
        /// basic extents inicialization function
        /// </summary>
        /// <param name="_pixels">working resolution</param>
        public void InitExtents(int _pixels, Point _minExtents, Point _maxExtents)
        {
            // Builds a two-axis resolution from one count, giving that count to the shorter side
            // and scaling the longer side by the aspect ratio.
            Point _pixels2D;
            double xSize = Math.Abs(_maxExtents.X - _minExtents.X);
            double ySize = Math.Abs(_maxExtents.Y - _minExtents.Y);
            // Point-like extents: a box 1e-10 wide is centred on the midpoint so the step sizes
            // are not zero, and both axes get the full count.
            if (xSize < 0.0000000001 && ySize < 0.0000000001)
            {
                double sumX = _maxExtents.X + _minExtents.X;
                double sumY = _maxExtents.Y + _minExtents.Y;
                _pixels2D = new Point(_pixels, _pixels);
                InitExtents(_pixels2D, new Point((sumX - 0.0000000001) / 2.0, (sumY - 0.0000000001) / 2.0), new Point((sumX + 0.0000000001) / 2.0, (sumY + 0.0000000001) / 2.0));
            }
            else if (xSize < 0.0000000001)
            {
                // Zero-width in X: one column of _pixels rows, with X widened to 1e-10 around its
                // midpoint.
                double sumX = _maxExtents.X + _minExtents.X;
                _pixels2D = new Point(1, _pixels);
                InitExtents(_pixels2D, new Point((sumX - 0.0000000001) / 2.0, _minExtents.Y), new Point((sumX + 0.0000000001) / 2.0, _maxExtents.Y));
            }
            else if (ySize < 0.0000000001)
            {
                // Zero-height in Y: _pixels columns in a single row, with Y widened to 1e-10
                // around its midpoint.
                double sumY = _maxExtents.Y + _minExtents.Y;
                _pixels2D = new Point(_pixels, 1);
                InitExtents(_pixels2D, new Point(_minExtents.X, (sumY - 0.0000000001) / 2.0), new Point(_maxExtents.X, (sumY + 0.0000000001) / 2.0));
            }
            else
            {
                // For extents 4 wide and 2 high with _pixels 100, the ratio 2 gives 200 x 100. For
                // 1 wide and 3 high it gives 100 x 300. A ratio such as 1.333 gives 133.3 columns,
                // which XPix rounds to 133.
                _pixels2D = (((_maxExtents.X - _minExtents.X) / (_maxExtents.Y - _minExtents.Y)) >= 1) ?
                    new Point(((_maxExtents.X - _minExtents.X) / (_maxExtents.Y - _minExtents.Y)) * _pixels, _pixels) :
                    new Point(_pixels, (_maxExtents.Y - _minExtents.Y) / (_maxExtents.X - _minExtents.X) * _pixels);
                InitExtents(_pixels2D, _minExtents, _maxExtents);
            }
        }

        /// <summary>
        /// Zeroes pixel values, creates data array
        /// </summary>
        public void InitEmptyData()
        {
            // Array is [YPix, XPix], row-major by image row. Calling this again discards all data
            // and resets the min/max trackers.
            dData = new double[YPix, XPix];
            minVal = 1e20;
            maxVal = -1e20;
            for (int j = 0; j < YPix; j++)
                for (int i = 0; i < XPix; i++)
                    dData[j, i] = 0;
        }
        #endregion init

        #region properties
        /// <summary>
        /// Pixel counts are stored as doubles (the aspect-ratio sizing can make them fractional)
        /// and rounded here; every loop bound and array dimension goes through these properties.
        /// </summary>
        public int XPix
        {
            get { return (int)Math.Round(pixels.X); }
        }

        public int YPix
        {
            get { return (int)Math.Round(pixels.Y); }
        }

        public double MinVal
        {
            get { return minVal; }
        }
        public double MaxVal
        {
            get { return maxVal; }
        }
        /// <returns>working resolution</returns>
        public Point Pixels
        {
            get
            {
                return pixels;
            }
        }

        /// <returns>image</returns>
        public double[,] DData
        {
            get
            {
                return dData;
            }
        }

        /// <summary>
        /// Area of one pixel in extents units: for extents 2 x 1 at 200 x 100 pixels it is 2 /
        /// 20000 = 1e-4. It is recomputed on each call and handed to the property functions.
        /// </summary>
        public double PixelSize
        {
            get
            {
                double width = maxExtents.X - minExtents.X;
                double height = maxExtents.Y - minExtents.Y;
                return (width * height) / XPix / YPix;
            }

        }
        #endregion properties

        #region addition functions

        public void Add(PointProperty transformedPP, Func<Vector, double[], double[], double, double> propertyFunction, double[] coefficients)
        {
            Add(transformedPP, propertyFunction, coefficients, functionType);
        }
        public void Add(PointProperty transformedPP, Func<Vector, double[], double[], double, double> propertyFunction, double[] coefficients, PointPropertyOutputFunctionType outFunctionType)
        {
            // Column from X. The int cast truncates toward zero, so a point less than one step
            // below minExtents.X still lands in column 0 instead of being dropped.
            int j = (int)((transformedPP.Point.X - minExtents.X) / steps.X);
            // Row from Y, flipped so larger Y goes to smaller row numbers; e.g. min 0, step 0.01,
            // YPix 100 and Y = 0.999 give row 100 - 1 - 99 = 0, the top row.
            int i = YPix - 1 - (int)((transformedPP.Point.Y - minExtents.Y) / steps.Y);
            // preintenzit data mimo rozsah obrazovky se zahazuji
            if (j < 0 || i < 0 || j >= XPix || i >= YPix)
                return;
            // Get receives the current pixel value, the pixel area, the function, the coefficients
            // and the mode, and its result replaces the pixel; how values merge is decided there.
            dData[i, j] = transformedPP.Get(dData[i, j], PixelSize, propertyFunction, coefficients, outFunctionType);

            // Bounds follow only the pixels just written, so a pixel whose value later drops can
            // leave the bounds wider than the data.
            if (minVal > dData[i, j])
                minVal = dData[i, j];
            if (maxVal < dData[i, j])
                maxVal = dData[i, j];
        }

        public void Append(PointPropertyContainer ppc, Func<Vector, double[], double[], double, double> propertyFunction, double[] coefficients,
            double sliceMin, double sliceMax, bool transformPoint = false, Window2DAffine window = null)
        {
            // Each point is optionally inverse-transformed, passed through the Z slice test and
            // then added with the instance's default output mode.
            for (int i = 0; i < ppc.Count; i++)
            {
                // Uses the same inverse transform as the constructor's extents box, so transformed
                // points and image bounds match.
                Vector p = (transformPoint && window != null) ? window.Af.ApplyTransformationInverse(ppc[i].Point, true) : ppc[i].Point;
                /* interval test */
                if (sliceMax > sliceMin)
                {
                    // Normal slice (max above min): keeps points with sliceMin <= Z <= sliceMax.
                    // With the default ±1e20 nearly every point passes.
                    if ((p.Z > sliceMax) || (p.Z < sliceMin))
                        continue;
                }
                // Reversed slice (max below min) removes the band between them; e.g. sliceMin 5
                // and sliceMax 2 drop 2 < Z < 5 and keep Z <= 2 or Z >= 5. Equal bounds disable
                // the test.
                if (sliceMax < sliceMin)
                {
                    if ((p.Z > sliceMax) && (p.Z < sliceMin))
                        continue;
                }
                // A new PointProperty carries the possibly transformed point with the original
                // property values, so the container's entries are not changed.
                Add(new PointProperty(p, ppc[i].PropertyValues), propertyFunction, coefficients);
            }
        }

        /// <summary>
        /// Returns the data for given coordinates. Return normalize_min for invalid indices.
        /// </summary>
        public double GetDoubleSafe(int j, int i, double normalize_min = 0)
        {
            // Here j is the row and i the column, the reverse of the names in Add. Out-of-range
            // reads give normalize_min, which lets Average treat everything outside the image as
            // zero.
            if ((i < 0) || (j < 0) || (i >= XPix) || (j >= YPix))
                return normalize_min;
            else
                return dData[j, i];
        }

        /// <summary>
        /// Writes outside the image are ignored. The min/max trackers are not updated, so values
        /// set here are not reflected in MinVal/MaxVal.
        /// </summary>
        public void SetDoubleSafe(double value, int j, int i)
        {
            if ((i < 0 || j < 0 || i >= XPix || j >= YPix))
                return;
            dData[j, i] = value;
        }

        /// <summary>
        /// Indexed [row, column] with bounds checking on both get and set.
        /// </summary>
        public double this[int j, int i]
        {
            get { return GetDoubleSafe(j, i); }
            set { SetDoubleSafe(value, j, i); }
        }
        #endregion addition functions

        /// <summary>
        /// normalizes current data onto given range
        /// </summary>
        /// <param name="normalize_min">lower bound</param>
        /// <param name="normalize_max">upper bound</param>
        /// <param name="inverse">if true, data values are reversed
        /// for example (normalization from black to white) if true, generates white to black normalization</param>
        public void Normalize(double normalize_min, double normalize_max, bool inverse)
        {
            // Maps the tracked range [minVal, maxVal] onto the requested range; e.g. min 2, max 10
            // onto 0..255 gives a factor of about 31.875, so 6 becomes 127.5. The 1e-10 keeps a
            // flat image from dividing by zero.
            double scaleFac = (normalize_max - normalize_min) / (maxVal - minVal + 1E-10);

            // A nonpositive factor leaves the data untouched. That happens when normalize_max <=
            // normalize_min, or when nothing was added, since maxVal - minVal is then -2e20.
            if (scaleFac <= 0)
                return;
            // minVal and maxVal are not updated, so afterwards they still describe the data before
            // scaling, and a later Normalize or image export uses those older bounds.
            for (int i = 0; i < XPix; i++)
                for (int j = 0; j < YPix; j++)
                {
                    // Inverse measures from maxVal, so the largest value maps to normalize_min;
                    // e.g. with min 2, max 10 onto 0..255, value 10 maps to 0.
                    if (!inverse)
                        dData[j, i] = ((dData[j, i] - minVal) * scaleFac) + normalize_min;

                    else
                        dData[j, i] = ((maxVal - dData[j, i]) * scaleFac) + normalize_min;
                }
        }

        /// <summary>
        /// Parameter averaging
        /// </summary>
        /// <param name="function">function for averaging image</param>
        /// <param name="averageParam">average param (kernelSize/resolution)</param>
        public void Average(Func<double, double, double> function, double averageParam)
        {
            // A null function falls back to Constant inside AverageFunctions.
            AverageFunctions f = new AverageFunctions(function, averageParam);
            // Returns early when averaging would leave every pixel unchanged; see IsAveraged.
            if (f.IsAveraged())
                return;

            // Results go into a separate buffer so every weighted sum reads the original pixels,
            // not ones already averaged.
            double[,] d = new double[YPix, XPix];
            double dist, max = -1e20, min = 1e20;

            for (int i = 0; i < XPix; i++)
                for (int j = 0; j < YPix; j++)
                {
                    // compute avereged pixel
                    d[j, i] = 0;
                    // The window runs from i - XPix/2 to i + XPix - XPix/2 inclusive, which is
                    // XPix + 1 columns (and likewise YPix + 1 rows), so each output pixel visits
                    // the whole image plus padding. Cost grows with the square of the pixel count,
                    // and averageParam limits reach only through the weight function.
                    for (int x = i - XPix / 2; x <= i + XPix - XPix / 2; x++)
                        for (int y = j - YPix / 2; y <= j + YPix - YPix / 2; y++)
                        {
                            // eukleidovska vzdalenost points
                            dist = Math.Sqrt((i - x) * (i - x) + (j - y) * (j - y));

                            // Neighbours outside the image read as 0 through GetDoubleSafe. The
                            // weights are not normalised, so the sums are rescaled afterwards.
                            d[j, i] += f.Average(dist) * this.GetDoubleSafe(y, x);
                        }
                    // Range of the raw weighted sums, used for the rescale below.
                    if (d[j, i] > max)
                        max = d[j, i];
                    if (d[j, i] < min)
                        min = d[j, i];

                }

            // Rescales the sums linearly back into the old [minVal, maxVal], so the trackers stay
            // valid. For example, sums ranging from 3 to 9 with old bounds 0..1 map 6 to 0.5.
            for (int i = 0; i < XPix; i++)
                for (int j = 0; j < YPix; j++)
                {
                    // If every sum is equal, the raw sums are copied unscaled, because the rescale
                    // would divide by zero.
                    if (min >= max)
                        dData[j, i] = d[j, i];
                    else
                        dData[j, i] = ((d[j, i] - min) / (max - min)) * (maxVal - minVal) + minVal;
                }
        }

        #region add

        /// <summary>
        /// throws away incomming data if they are out of range
        /// </summary>
        public void Add(DifVector point, double value, bool safeAdd = true)
        {
            // Same column mapping as the PointProperty Add, but it reads the value part (.V) of
            // each DifVector coordinate.
            int j = (int)((point.X.V - minExtents.X) / steps.X);
            int i = YPix - 1 - (int)((point.Y.V - minExtents.Y) / steps.Y);
            // preintenzit data mimo rozsah obrazovky se zahazuji
            if (safeAdd && (j < 0 || i < 0 || j >= XPix || i >= YPix))
                return;

            // With safeAdd false, the bounds check is skipped, so the caller must make sure the
            // point lies inside; otherwise the array access throws IndexOutOfRangeException. The
            // merge is done here rather than through PointProperty.Get.
            switch (functionType)
            {
                case PointPropertyOutputFunctionType.Sum:
                    dData[i, j] += value;
                    break;
                // Count ignores value and counts hits.
                case PointPropertyOutputFunctionType.Count:
                    dData[i, j]++;
                    break;
                // NotEmpty marks a hit pixel with 1.0 whatever the value.
                case PointPropertyOutputFunctionType.NotEmpty:
                    dData[i, j] = 1.0;
                    break;
                // OnlyFirst treats a pixel holding 0 as empty, so a first value of 0 is later
                // replaced by the next nonzero one.
                case PointPropertyOutputFunctionType.OnlyFirst:
                    if (dData[i, j] == 0)
                        dData[i, j] = value;
                    break;
                case PointPropertyOutputFunctionType.OnlyLast:
                    dData[i, j] = value;
                    break;
            }
            // Any mode not listed, such as Ignore, leaves the pixel unchanged, but its current
            // value is still fed to the min/max trackers.
            if (minVal > dData[i, j])
                minVal = dData[i, j];
            if (maxVal < dData[i, j])
                maxVal = dData[i, j];
        }
        #endregion Add

        #region export
        /// <summary>
        /// exports given plot with respect to given name
        /// known extensions are .txt, .din, .ppm, .pgm and .bmp
        /// </summary>
        /// <param name="plotScale">plot scale</param>
        /// <param name="fname">file name</param>
        /// <param name="disFormat">raw or nice</param>
        public void Export(PlotColorScale plotScale, string fname = "temp.txt", DistributionOutputFormat disFormat = DistributionOutputFormat.doRawText)
        {
            // The invariant culture keeps the decimal point and exponent format the same on any
            // system locale; extension checks ignore case.
            CultureInfo provider = CultureInfo.InvariantCulture;
            TextWriter f;
            int nW = XPix;
            int nH = YPix;
            // One text line per image row, top row first, each value in scientific notation
            // followed by a space.
            if (fname.EndsWith(".txt", true, provider))
            {
                f = new StreamWriter(fname);
                for (int j = 0; j < nH; j++)
                {
                    for (int i = 0; i < nW; i++)
                        f.Write(dData[j, i].ToString("0.00000E+00", provider) + ' ');
                    f.Write('\n');
                }
                f.Close();
            }
            else
                if (fname.EndsWith(".din", true, provider))
                {
                    // Header lists the X and Y extents with their pixel counts, then "$FAST rows
                    // columns". The body is transposed: each output line is one column, listing
                    // its rows from top to bottom.
                    f = new StreamWriter(fname);
                    f.WriteLine("DISPLAY 0 =Geometrical Ray SPOTS");          // trochu blbost ale dulezita
                    f.WriteLine("\"Z\" " + 0.ToString(provider) + " \"FLUX / UNIT-AREA\",");
                    f.WriteLine("\"X\" " + minExtents.X.ToString("0.00000E+00", provider) + " " + maxExtents.X.ToString("0.00000E+00", provider) + " " + nW.ToString(provider) + ",");
                    f.WriteLine("\"Y\" " + minExtents.Y.ToString("0.00000E+00", provider) + " " + maxExtents.Y.ToString("0.00000E+00", provider) + " " + nH.ToString(provider));
                    f.WriteLine("$FAST " + nH.ToString(provider) + " " + nW.ToString(provider));
                    for (int i = 0; i < nW; i++)
                    {
                        for (int j = 0; j < nH; j++)
                            f.Write(dData[j, i].ToString("0.00000E+00", provider) + ' ');
                        f.Write('\n');
                    }
                    f.Close();
                }
                else
                {
                    ImageWriter image;
                    // Image writers are created with height first and width second. Any other
                    // extension throws NotSupportedException before a file is opened for that
                    // branch; plotScale is used only by these image formats.
                    if (fname.EndsWith(".ppm", true, provider) || fname.EndsWith(".pgm", true, provider))
                    {
                        image = new PPM(fname, nH, nW, plotScale);
                    }
                    else
                        if (fname.EndsWith(".bmp", true, provider))
                        {
                            image = new BMP(fname, nH, nW, plotScale);
                        }
                        else
                            throw new NotSupportedException("other file formats not supported");
                    // create the actual bitmap

                    if (maxVal == minVal)
                        maxVal *= 2;
                    // Write receives the tracked bounds as the colour range. The check just above
                    // doubles maxVal when it equals minVal (all 5 gives 5..10; all 0 stays 0), and
                    // the changed field is what later Normalize and Average calls read.
                    image.Write(dData, minVal, maxVal);

                    image.Close();
                }
        }

        /// <summary>
        /// Composite format string filled by FormatHeader: {0},{1},{2} are min X, max X and XPix;
        /// {3},{4},{5} the same for Y; {6} is the table. zTitle is inserted unescaped, so braces in
        /// it would be read as placeholders.
        /// </summary>
        public static string GetHeaderASAPFormat(string zTitle = "\"FLUX / UNIT-AREA\"")
        {
            return "DISPLAY 0 =Geometrical Ray SPOTS \n"
                + "\"Z\" " + 0 + " " + zTitle + ",\n"
                + "\"X\" {0} {1} {2}, \n"
                + "\"Y\" {3} {4} {5} \n"
                + "$FAST {5} {2}\n{6}";   // let body be all in single line
        }

        /// <summary>
        /// Format used by Breault ASAP software
        /// </summary>
        public string ASAPString()
        {
            // Values with four decimals separated by four spaces, one image row per line, under
            // the ASAP header.
            return FormatAll(0, GetHeaderASAPFormat(), "0.0000", "", "", "    ", "", "", "\n", false);
        }

        public static string GetHeaderPythonFormat()
        {
            // Doubled braces are literal braces under string.Format, giving text such as {"x":
            // (0.000000, 2.000000, 200), "y": (...), "data": table}.
            return "{{\"x\": ({0}, {1}, {2}), \"y\": ({3}, {4}, {5}), \"data\": {6}}}";
        }

        public string FormatPython(int propertyNo)
        {
            // Passes square brackets for the whole table and for each row, and comma separators,
            // so the data part sits inside the dictionary-style header.
            return FormatAll(propertyNo, GetHeaderPythonFormat(), "0.0000", "[", "]", ", ", "[", "]", ", ", true);
        }

        public string PythonString()
        {
            return FormatPython( 0);
        }

        public static string GetHeaderDefaultFormat()
        {
            // The pixel count sits between the bounds: "X = min : XPix : max", e.g. "X = 0.000000
            // : 200 : 2.000000".
            return "X = {0} : {2} : {1}\nY = {3} : {5} : {4}\nData:\n{6}";
        }

        public string FormatHeader(string headerFormat, string table)
        {
            // Extents are formatted to six decimals through SFormat; the pixel counts go through
            // string.Format as integers.
            return string.Format(headerFormat, SFormat.Format(minExtents.X, "0.000000"), SFormat.Format(maxExtents.X, "0.000000"), XPix,
                SFormat.Format(minExtents.Y, "0.000000"), SFormat.Format(maxExtents.Y, "0.000000"), YPix, table);
        }

        public string FormatAll(int propertyNo, string headerFormat, string itemFormat, string opening, string closing, string separator,
            string rowOpening, string rowClosing, string rowSeparator, bool closeFirstRows)
        {
            // The table is built from dData with YPix rows and XPix columns in stored order, top
            // row first; the header format then wraps it as placeholder {6}.
            string table = SFormat.FormatTable2D(dData, YPix, XPix, itemFormat, opening, closing, separator, rowOpening, rowClosing, rowSeparator, closeFirstRows);
            return FormatHeader(headerFormat, table);
        }
        /// <summary>
        /// to be readable
        /// </summary>
        public string FormatDefault(int propertyNo)
        {
            return FormatAll(propertyNo, GetHeaderDefaultFormat(), "0.0000", "", "", " ", "", "", "\n", false);
        }

        public override string ToString()
        {
            // Readable form: header plus space-separated rows with four decimals.
            return FormatDefault(0);
        }
        #endregion export
    }

    /// <summary>
    /// Sum mode, so every point landing in a pixel adds its irradiance; the Irradiance function
    /// needs no coefficients, which is why null is passed.
    /// </summary>
    public class IrradianceDistribution : Distribution
    {
        public IrradianceDistribution(Point _pixels, Point _minExtents, Point _maxExtents)
            : base(_pixels, _minExtents, _maxExtents, PointPropertyOutputFunctionType.Sum)
        { }
        public IrradianceDistribution(int _pixels, Point _minExtents, Point _maxExtents)
            : base(_pixels, _minExtents, _maxExtents, PointPropertyOutputFunctionType.Sum)
        { }

        public IrradianceDistribution(PointPropertyContainer ppc, int _pixels, bool transformPoint = false, Window2D window = Window2D.XY,
            double sliceMin = -1e20, double sliceMax = 1e20)
            : base(ppc, _pixels, DistributionFunction.Irradiance, null, PointPropertyOutputFunctionType.Sum, transformPoint, window, sliceMin, sliceMax)
        { }
        public IrradianceDistribution(PointPropertyContainer ppc, int _pixels, bool transformPoint = false, Window2DAffine window = null,
            double sliceMin = -1e20, double sliceMax = 1e20)
            : base(ppc, _pixels, DistributionFunction.Irradiance, null, PointPropertyOutputFunctionType.Sum, transformPoint, window, sliceMin, sliceMax)
        { }

        /// <summary>
        /// Shortcut that always uses the Irradiance function with the Sum mode fixed by the
        /// constructors.
        /// </summary>
        public void Add(PointProperty transformedPP)
        {
            Add(transformedPP, DistributionFunction.Irradiance, null);
        }

        public void Append(PointPropertyContainer ppc, double sliceMin, double sliceMax, bool transformPoint = false, Window2DAffine window = null)
        {
            Append(ppc, DistributionFunction.Irradiance, null, sliceMin, sliceMax, transformPoint, window);
        }
    }

    /// <summary>
    /// Container of 2D image data with reconstruction things.
    /// </summary>
    public class RenderDistribution : Distribution
    {
        /// <summary>
        /// OnlyFirst mode: a pixel keeps the value merged first, as OnlyFirst is handled in
        /// PointProperty.Get.
        /// </summary>
        public RenderDistribution(Point _pixels, Point _minExtents, Point _maxExtents)
            : base(_pixels, _minExtents, _maxExtents, PointPropertyOutputFunctionType.OnlyFirst)
        { }
        public RenderDistribution(int _pixels, Point _minExtents, Point _maxExtents)
            : base(_pixels, _minExtents, _maxExtents, PointPropertyOutputFunctionType.OnlyFirst)
        { }

        /// <summary>
        /// The coefficients come from PointProperty.Coefficients(maxTauScale), while Add and Append
        /// below build { maxTauScale } directly.
        /// </summary>
        public RenderDistribution(PointPropertyContainer ppc, int _pixels, double maxTauScale, bool transformPoint = false, Window2D window = Window2D.XY,
            double sliceMin = -1e20, double sliceMax = 1e20)
            : base(ppc, _pixels, DistributionFunction.ObjectColor, PointProperty.Coefficients(maxTauScale), PointPropertyOutputFunctionType.OnlyFirst, transformPoint, window, sliceMin, sliceMax)
        { }
        public RenderDistribution(PointPropertyContainer ppc, int _pixels, double maxTauScale, bool transformPoint = false, Window2DAffine window = null,
            double sliceMin = -1e20, double sliceMax = 1e20)
            : base(ppc, _pixels, DistributionFunction.ObjectColor, PointProperty.Coefficients(maxTauScale), PointPropertyOutputFunctionType.OnlyFirst, transformPoint, window, sliceMin, sliceMax)
        { }

        public void Add(PointProperty transformedPP, double maxTauScale)
        {
            // ObjectColor reads coefficient 0 as the factor subtracted per unit of the second
            // property value.
            double[] coefficients = new double[] { maxTauScale };
            Add(transformedPP, DistributionFunction.ObjectColor, coefficients);
        }

        public void Append(PointPropertyContainer ppc, double maxTauScale, double sliceMin, double sliceMax, bool transformPoint = false, Window2DAffine window = null)
        {
            double[] coefficients = new double[] { maxTauScale };
            Append(ppc, DistributionFunction.ObjectColor, coefficients, sliceMin, sliceMax, transformPoint, window);
        }
    }

    /// <summary>
    /// Sum mode with the contribution function chosen by RadiantType; the ppc constructors set the
    /// extents through the base and then run the Append overload below.
    /// </summary>
    public class RadiantIntensityDistribution : Distribution
    {
        private RadiantType rType;
        public RadiantIntensityDistribution(Point _pixels, Point _minExtents, Point _maxExtents, RadiantType _rType)
            : base(_pixels, _minExtents, _maxExtents, PointPropertyOutputFunctionType.Sum)
        {
            rType = _rType;
        }
        public RadiantIntensityDistribution(int _pixels, Point _minExtents, Point _maxExtents, RadiantType _rType)
            : base(_pixels, _minExtents, _maxExtents, PointPropertyOutputFunctionType.Sum)
        {
            rType = _rType;
        }

        public RadiantIntensityDistribution(PointPropertyContainer ppc, int _pixels, RadiantType _rType, bool transformPoint = false, Window2D window = Window2D.XY,
            double sliceMin = -1e20, double sliceMax = 1e20)
            : base(ppc, _pixels, transformPoint, window, PointPropertyOutputFunctionType.Sum)
        {
            rType = _rType;
            // A second Window2DAffine is built from the enum, because the base chain's instance is
            // not kept.
            Append(ppc, _rType, sliceMin, sliceMax, transformPoint, new Window2DAffine(window));
        }
        public RadiantIntensityDistribution(PointPropertyContainer ppc, int _pixels, RadiantType _rType, bool transformPoint = false, Window2DAffine window = null,
            double sliceMin = -1e20, double sliceMax = 1e20)
            : base(ppc, _pixels, transformPoint, window, PointPropertyOutputFunctionType.Sum)
        {
            rType = _rType;
            Append(ppc, _rType, sliceMin, sliceMax, transformPoint, window);
        }

        public void Add(PointProperty transformedPP, RadiantType _rType)
        {
            // Flux, HVAngles and SphericalCoordinates each select their function; any other
            // RadiantType adds nothing.
            switch (_rType)
            {
                case RadiantType.Flux:
                    Add(transformedPP, DistributionFunction.Flux, null);
                    break;
                case RadiantType.HVAngles:
                    Add(transformedPP, DistributionFunction.RadiantIntensityHVAngles, null);
                    break;
                case RadiantType.SphericalCoordinates:
                    Add(transformedPP, DistributionFunction.RadiantIntensitySpherical, null);
                    break;
            }
        }

        public void Append(PointPropertyContainer ppc, RadiantType _rType, double sliceMin, double sliceMax, bool transformPoint = false, Window2DAffine window = null)
        {
            // Same selection as Add, applied to a whole container with the slice and transform
            // settings; an unlisted RadiantType appends nothing.
            switch (_rType)
            {
                case RadiantType.Flux:
                    Append(ppc, DistributionFunction.Flux, null, sliceMin, sliceMax, transformPoint, window);
                    break;
                case RadiantType.HVAngles:
                    Append(ppc, DistributionFunction.RadiantIntensityHVAngles, null, sliceMin, sliceMax, transformPoint, window);
                    break;
                case RadiantType.SphericalCoordinates:
                    Append(ppc, DistributionFunction.RadiantIntensitySpherical, null, sliceMin, sliceMax, transformPoint, window);
                    break;
            }
        }

    }
}
