using System.IO;

namespace RayTracerDataModel {
  public class BMPFileHeader {
    private char bfB = 'B', bfM = 'M'; /* Signature of BMP file 'BM'*/
    private int bfSize = -1;        /* size of the file*/
    private short bfReserved1, bfReserved2; /* must be 0*/
    private int bfOffBits = 54;      /* offset from file beginning to rastr*/
    // -------
    public BMPFileHeader(int rows, int cols) {
      // 54 header bytes plus 4 bytes per 32-bit pixel.
      bfSize = bfOffBits + rows * cols * 4;
    }
    public void Write(BinaryWriter w) {
      // A char written by BinaryWriter uses its encoding, UTF-8 by default, so 'B' and 'M' take
      // one byte each.
      w.Write(bfB);
      w.Write(bfM);
      w.Write(bfSize);
      w.Write(bfReserved1);
      w.Write(bfReserved2);
      w.Write(bfOffBits);
    }
  }
  public class BMPInfoHeader {
    private int biSize = 40; /* size of the structure, must be 40 (0x28)*/
    private int biWidth = -1;        /* width of the picture in columns*/
    private int biHeight = -1;       /* height of the picture in rows*/
    private short biPlanes = 1;      /* number of pictures in the file */
    private short biBitCount = 32;   /* number of bits per pixel, 32 must be used for RGB truecolors*/
    private int biCompression;      /* type of rastr compression*/
    private int biSizeImage = -1;    /* size of rastr in bytes*/
    private int biXPelsPerMeter;    /* horizontal resolution: pixels/meter*/
    private int biYPelsPerMeter;    /* vertical resolution: pixels/meter*/
    private int biClrUsed;          /* number of palette entries, if 0 then is based on  biBitCount*/
    private int biClrImportant;    /* number of important colors (0 when everything is important)*/
    // -------
    public BMPInfoHeader(int rows, int cols) {
      // A positive height marks a bottom-up raster, which is why Write emits rows from last to
      // first.
      biHeight = rows;
      biWidth = cols;
      biSizeImage = cols * rows * 4;
    }
    public void Write(BinaryWriter w) {
      w.Write(biSize);
      w.Write(biWidth);
      w.Write(biHeight);
      w.Write(biPlanes);
      w.Write(biBitCount);
      w.Write(biCompression);
      w.Write(biSizeImage);
      w.Write(biXPelsPerMeter);
      w.Write(biYPelsPerMeter);
      w.Write(biClrUsed);
      w.Write(biClrImportant);
    }

  }
  public class BMP : ImageWriter {
    private BinaryWriter w;

    public BMP(string base_fname, int _rowPixels, int _colPixels, PlotColorScale _type = PlotColorScale.GrayScale, int _maxInt = 65535, int _zoom = 1) : base(base_fname, _rowPixels, _colPixels, _type, _maxInt, _zoom) {
    }
    public BMP(string base_fname, int _ywindows, int _xwindows, int _rowPixelsPerWindow, int _colPixelsPerWindow, PlotColorScale _type = PlotColorScale.GrayScale, int _maxInt = 65535, int _zoom = 1) : base(base_fname, _ywindows, _xwindows, _rowPixelsPerWindow, _colPixelsPerWindow, _type, _maxInt, _zoom) {
    }

    public override void Open() {
      // FileMode.Create truncates an existing file.
      FileStream fs = new FileStream(fname, FileMode.Create); // zapise nebo prepise soubor
      w = new BinaryWriter(fs);
    }
    public override void Close() {
      w.Close();
    }
    public override void WriteHeader() {
      // The header uses the zoomed size, so the pixel loops must emit exactly zoom*zoom copies of
      // each pixel.
      BMPFileHeader fheader = new BMPFileHeader(rowPixels * zoom, colPixels * zoom);
      BMPInfoHeader iheader = new BMPInfoHeader(rowPixels * zoom, colPixels * zoom);
      fheader.Write(w);
      iheader.Write(w);
    }
    public override void Write(double[,] data, double min, double max) {
      // Row padding is never written; 4-byte pixels keep every row a multiple of 4 bytes.
      for(int i = rowPixels - 1; i >= 0; i--) { // bitmaps are written in reversed order
        for(int zi = 0; zi < zoom; zi++) { // zoom to one
          for(int j = 0; j < colPixels; j++) {
            for(int zj = 0; zj < zoom; zj++) {
              double val = data[i, j];
              w.Write(DoubleToBin(val, min, max));
            }
          }
        }
      }
    }
    public uint DoubleToBin(double val, double min, double max) {
      switch(type) {
      case PlotColorScale.GrayScale:
        GrayScale gray = new GrayScale(min, max);
        return gray.Int3ToBin(val, 0, 0xFF);
      case PlotColorScale.ColorScale_Matlab:
        ColorScaleMatlab matlab = new ColorScaleMatlab(min, max);
        return matlab.Int3ToBin(val, 0, 0xFF);
      case PlotColorScale.ColorScale_CGA:
        // The CGA scale ignores min and max and always uses the fixed range 0 to 15.
        ColorScaleCGA cga = new ColorScaleCGA(0, 0xFF >> 4);
        return cga.Int3ToBin(val, 0, 0xFF);
      default:
        return 0;
      }
    }
  }
}
