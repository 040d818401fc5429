/*
 * Writes a sample grid as a plain-text NetPBM image: a P2 grayscale or P3 colour header, then one
 * pixel per line. Each sample is converted through GrayScale or a ColorScale. Calls must follow
 * the order Open, WriteHeader, Write, Close, because the writer exists only after Open.
 */
using RTMath;
using System.IO;

namespace RayTracerData
{
    public class PPM : ImageWriter
    {
        /// <summary>
        /// Null until Open is called; Close does not reset it.
        /// </summary>
        TextWriter tw;

        public PPM(string base_fname, int _rowPixels, int _colPixels,
            PlotColorScale _type = PlotColorScale.GrayScale,
            int _maxInt = 65535, int _zoom = 1) :
            base(base_fname, _rowPixels, _colPixels, _type, _maxInt, _zoom)
        {
            ;
        }

        public PPM(string base_fname,
            int _ywindows, int _xwindows, int _rowPixelsPerWindow, int _colPixelsPerWindow,
            PlotColorScale _type = PlotColorScale.GrayScale,
            int _maxInt = 65535, int _zoom = 1) :
            base(base_fname, _ywindows, _xwindows, _rowPixelsPerWindow,_colPixelsPerWindow,
            _type, _maxInt, _zoom)
        {
            ;
        }

        public override void Open()
        {
            // Creates or overwrites the file at fname.
            tw = new StreamWriter(fname);
        }

        public override void Close()
        {
            tw.Close();
        }

        public override void WriteHeader()
        {
            string _st;
            // P2 holds one value per pixel and P3 holds three, which matches the one or three
            // numbers DoubleToString returns for each scale.
            switch (type)
            {
                case PlotColorScale.GrayScale:
                    _st = "P2";
                    break;
                case PlotColorScale.ColorScale_Matlab:
                case PlotColorScale.ColorScale_CGA:
                    _st = "P3";
                    break;
                case PlotColorScale.ColorScale_Hot:
                case PlotColorScale.ColorScale_Blue:
                    // DoubleToString has no colours for these scales.
                    tw.Close();
                    throw new System.NotSupportedException("color scale not supported");
                default:
                    _st = "P0";
                    break;
            }
            // Width is colPixels*zoom and height is rowPixels*zoom. DoubleToString scales samples
            // to 0..maxInt.
            tw.WriteLine(_st + "\n" + (colPixels*zoom) + " " + (rowPixels*zoom) + "\n" + maxInt);
        }

        public override void Write(double[,] data, double min, double max)
        {
            // Every row and every column is repeated zoom times, so zoom 2 turns each sample into
            // a 2 by 2 block. data is indexed as [row, column].
            for (int i = 0; i < rowPixels; i++)
            {
                for (int _i = 0; _i < zoom; _i++)
                {
                    for (int j = 0; j < colPixels; j++)
                    {
                        for (int _j = 0; _j < zoom; _j++)
                        {
                            double _data = data[i, j];
                            tw.Write(DoubleToString(_data, min, max) + '\n');
                        }
                    }
                }
            }
        }

        public string DoubleToString(double val, double min, double max)
        {
            // A new scale object is built for every sample. The CGA case ignores min and max,
            // because ColorScaleCGA reads the sample itself as a colour code.
            switch (type)
            {
                case PlotColorScale.GrayScale:
                    GrayScale gray = new GrayScale(min, max);
                    return gray.IntToString(val, 0, maxInt);
                case PlotColorScale.ColorScale_Matlab:
                    ColorScaleMatlab matlab = new ColorScaleMatlab(min, max);
                    return matlab.Int3ToString(val, 0, maxInt);
                case PlotColorScale.ColorScale_CGA:
                    ColorScaleCGA cga = new ColorScaleCGA(0, 15);
                    return cga.Int3ToString(val, 0, maxInt);
            }

            // Any other scale yields an empty string, so Write emits a blank line for that pixel.
            return "";
        }
    }
}
