/*
 * Writes a grid of doubles as an uncompressed 32-bit BMP file through the ImageWriter base. The
 * base constructor calls Open and then WriteHeader, so the stream exists and both headers are
 * written before any pixel. Write then emits one 32-bit word per pixel, and Close must follow to
 * end the file.
 */
using System.IO;

namespace RayTracerData
{
    public class BMP : ImageWriter
    {
        BinaryWriter w;
        public BMP(string base_fname, int _rowPixels, int _colPixels, PlotColorScale _type = PlotColorScale.GrayScale, int _maxInt = 65535, int _zoom = 1)
            : base(base_fname, _rowPixels, _colPixels, _type, _maxInt, _zoom)
        {
        }

        public BMP(string base_fname, int _ywindows, int _xwindows, int _rowPixelsPerWindow, int _colPixelsPerWindow, PlotColorScale _type = PlotColorScale.GrayScale, int _maxInt = 65535, int _zoom = 1)
            : base(base_fname, _ywindows, _xwindows, _rowPixelsPerWindow, _colPixelsPerWindow, _type, _maxInt, _zoom)
        {
        }

        /// <summary>
        /// The base constructor calls this before this class's constructor body runs, so the writer
        /// has to be created here. FileMode.Create overwrites an existing file.
        /// </summary>
        public override void Open()
        {
            FileStream f = new FileStream(fname, FileMode.Create);
            w = new BinaryWriter(f);
        }

        public override void Close()
        {
            w.Close();
        }

        public override void WriteHeader()
        {
            BMPFileHeader fh = new BMPFileHeader(rowPixels * zoom, colPixels * zoom);
            BMPInfoHeader ifh = new BMPInfoHeader(rowPixels * zoom, colPixels * zoom);
            fh.Write(w);
            ifh.Write(w);
        }

        public override void Write(double[,] data, double min, double max)
        {
            // Rows go from last to first, the bottom-up order the BMP format uses for a positive
            // height. Each source row and column is repeated zoom times, so with zoom 2 a 3 by 4
            // grid becomes 6 by 8 pixels, matching the zoomed header sizes.
            for (int row = rowPixels - 1; row >= 0; row--)
                for (int zr = 0; zr < zoom; zr++)
                    for (int col = 0; col < colPixels; col++)
                        for (int zc = 0; zc < zoom; zc++)
                        {
                            double val = data[row, col];
                            w.Write(DoubleToBin(val, min, max));
                        }
        }

        public uint DoubleToBin(double val, double min, double max)
        {
            // A new scale is built for every pixel from min and max. The CGA scale ignores them
            // and uses the fixed range 0 to 15, and an unlisted plot type gives 0.
            switch (type)
            {
                case PlotColorScale.GrayScale:
                    GrayScale gs = new GrayScale(min, max);
                    return gs.Int3ToBin(val, 0, 0xFF);
                case PlotColorScale.ColorScale_Matlab:
                    ColorScaleMatlab cm = new ColorScaleMatlab(min, max);
                    return cm.Int3ToBin(val, 0, 0xFF);
                case PlotColorScale.ColorScale_CGA:
                    ColorScaleCGA c = new ColorScaleCGA(0.0, 15.0);
                    return c.Int3ToBin(val, 0, 0xFF);
            }
            return 0;
        }
    }
}
