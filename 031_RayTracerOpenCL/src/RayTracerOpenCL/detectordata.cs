using System;
using System.Linq;
using System.Drawing;

namespace RayTracerOpenCL
{    
    [Serializable]
    public class DetectorData
    {
        private int _gridWidth;
        private int _gridHeight;
        private double _detectorSizeX;
        private double _detectorSizeY;

        private double[,] _flux;
        private double[,] _hits;
        private double[,] _lumens;

        /// <summary>
        /// 得到颜色图像分析结果
        /// </summary>
        private Bitmap _colorfulImage;
        /// <summary>
        /// 得到灰度图像分析结果
        /// </summary>
        private Bitmap _greyscaleImage;
        private Bitmap _lumenGrayImage;

        public int GridWidth { get { return _gridWidth; } }
        public int GridHeight { get { return _gridHeight; } }

        public double DetectorSizeX { get { return _detectorSizeX; } }
        public double DetectorSizeY { get { return _detectorSizeY; } }

        public double[,] Flux { get { return _flux; } }
        public double[,] Hits { get { return _hits; } }
        public double[,] Lumens { get { return _lumens; } }
        /// <summary>
        /// Stokes parameter planes S1, S2, S3 (same size as Flux), or null where the device did not
        /// record polarisation.
        /// </summary>
        public double[][,] Stokes { get; set; }
        /// <summary>
        /// Colour of each pixel (hue of the light that hit it), brightness left to Flux; null where
        /// not computed.
        /// </summary>
        public Bitmap ChromaImage { get; set; }
        /// <summary>
        /// The pixel colours are the sources' own colours rather than the spectral colours.
        /// </summary>
        public bool ColorFromSource { get; set; }
        
        public Bitmap ColorfulImage { get { return _colorfulImage; } }
        public Bitmap GrayscaleImage { get { return _greyscaleImage; } }
        public Bitmap LumenGrayImage { get { return _lumenGrayImage; } }

        public double MaxLumen { get { return _maxLumen; } }
        public double MaxFlux { get { return _maxFlux; } }
        public double MaxColor { get { return _maxColor; } }

        /// <summary>
        /// Exists so that nothing can build an empty instance; any call through reflection throws.
        /// </summary>
        private DetectorData()
        {
            throw new Exception("Never say never.");
        }


        /// <summary>
        /// numOfWaves is not used. Detector sizes stay 0, and the maxima stay -1 until they are set
        /// some other way.
        /// </summary>
        public DetectorData(int gridWidth, int gridHeight, int numOfWaves)
        {
            _gridWidth = gridWidth;
            _gridHeight = gridHeight;
            
            _flux = new double[GridWidth, GridHeight];
            _hits = new double[GridWidth, GridHeight];
            _lumens = new double[GridWidth, GridHeight];            
            // The images are created blank at the grid size, so there is one pixel per grid cell.
            _colorfulImage = new Bitmap(GridWidth, GridHeight);
            _greyscaleImage = new Bitmap(GridWidth, GridHeight);
            _lumenGrayImage = new Bitmap(GridWidth, GridHeight);
        }

        #region data which load from hrd
        /// <summary>
        /// -1 means the value is not known yet.
        /// </summary>
        double _maxLumen = -1.0;
        double _maxFlux = -1.0;
        double _maxColor = -1.0;
        #endregion

        /// <summary>
        /// Keeps the given arrays and bitmaps by reference without copying them. fluxArr and either
        /// image may be null.
        /// </summary>
        public DetectorData(int gridWidth, int gridHeight, double detectorSizeX, double detectorSizeY,
                 double[,] fluxArr, double[,] hitsArr, double[,] lumensArr,
                 Bitmap colorfulImage, Bitmap greyscaleImage, Bitmap lumenGrayImage,
                 double maxLumen, double maxFlux, double maxColor)
        {
            // totflux is summed here and skipped when flux is null, but it is never stored.
            double totflux = 0.0;
            if (fluxArr != null)
            {
                for (int i = 0; i < fluxArr.GetLength(0); i++)
                    for (int j = 0; j < fluxArr.GetLength(1); j++)
                    {
                        totflux += fluxArr[i, j];
                    }
            }

            _gridWidth = gridWidth;
            _gridHeight = gridHeight;
            
            _detectorSizeX = detectorSizeX;
            _detectorSizeY = detectorSizeY;

            _flux = fluxArr;
            _hits = hitsArr;
            _lumens = lumensArr;
            _colorfulImage = colorfulImage;
            _greyscaleImage = greyscaleImage;
            _lumenGrayImage = lumenGrayImage;

            _maxLumen = maxLumen;
            _maxFlux = maxFlux;
            _maxColor = maxColor;
        }

        /// <summary>
        /// Turns the power summed over several passes into the power of one pass (flux, lumens,
        /// Stokes planes and their maxima); hits stay counts of all passes.
        /// </summary>
        public void DivideByPasses(double passes)
        {
            if (passes <= 0 || passes == 1) return;
            foreach (var plane in new[] { _flux, _lumens }.Concat(Stokes ?? new double[0][,]))
                if (plane != null)
                    for (int i = 0; i < plane.GetLength(0); i++)
                        for (int j = 0; j < plane.GetLength(1); j++)
                            plane[i, j] /= passes;
            if (_maxFlux > 0) _maxFlux /= passes;
            if (_maxLumen > 0) _maxLumen /= passes;
        }
    }
}
