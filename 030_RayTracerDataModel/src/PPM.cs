/*
 * Writes the image as a plain-text PGM/PPM file through a StreamWriter on fname. The base
 * constructor calls Open and then WriteHeader, so the header, chosen by the color scale, is
 * written before any pixel data. Write then emits one value line per output pixel, and Close must
 * be called to flush the writer.
 */
using System.IO;

namespace RayTracerDataModel {
  public class PPM : ImageWriter {
    private TextWriter tw;

    public PPM(string base_fname, int _rowPixels, int _colPixels, PlotColorScale _type = PlotColorScale.GrayScale, int _maxInt = 65535, int _zoom = 1) : base(base_fname, _rowPixels, _colPixels, _type, _maxInt, _zoom) {
    }
    public PPM(string base_fname, int _ywindows, int _xwindows, int _rowPixelsPerWindow, int _colPixelsPerWindow, PlotColorScale _type = PlotColorScale.GrayScale, int _maxInt = 65535, int _zoom = 1) : base(base_fname, _ywindows, _xwindows, _rowPixelsPerWindow, _colPixelsPerWindow, _type, _maxInt, _zoom) {
    }

    public override void Open() {
      tw = new StreamWriter(fname);
    }
    public override void Close() {
      tw.Close();
    }
    public override void WriteHeader() {
      string fmt;
      switch(type) {
      case PlotColorScale.GrayScale:
        fmt = "P2";
        break;
      case PlotColorScale.ColorScale_Matlab:
      case PlotColorScale.ColorScale_CGA:
        fmt = "P3";
        break;
      case PlotColorScale.ColorScale_Hot:
      case PlotColorScale.ColorScale_Blue:
        // DoubleToString has no colours for these scales.
        tw.Close();
        throw new System.NotSupportedException("color scale not supported");
      default:
        // Any other scale gets a P0 header, and DoubleToString returns an empty string for it.
        fmt = "P0";
        break;
      }
      // The header gives width before height, then maxInt, to which the pixel values below are
      // scaled.
      string head = fmt + "\n" + (colPixels * zoom) + " " + (rowPixels * zoom) + "\n" + maxInt;
      tw.WriteLine(head);
    }
    public override void Write(double[,] data, double min, double max) {
      // Rows go out top-down. Each source pixel is repeated zoom times across and zoom rows down,
      // so zoom 2 turns a 3x4 array into 6x8 values.
      for(int i = 0; i < rowPixels; i++) {
        for(int zi = 0; zi < zoom; zi++) {
          for(int j = 0; j < colPixels; j++) {
            for(int zj = 0; zj < zoom; zj++) {
              double val = data[i, j];
              tw.Write(DoubleToString(val, min, max) + '\n'); // and not '\'+'n' - this wrote also '\0'
            }
          }
        }
      }
    }
    public string DoubleToString(double val, double min, double max) {
      switch(type) {
      case PlotColorScale.GrayScale:
        GrayScale gray = new GrayScale(min, max);
        return gray.IntToString(val, 0, maxInt);
      case PlotColorScale.ColorScale_Matlab:
        ColorScaleMatlab matlab = new ColorScaleMatlab(min, max);
        return matlab.Int3ToString(val, 0, maxInt);
      case PlotColorScale.ColorScale_CGA:
        // The CGA scale ignores min and max and uses the fixed range 0 to 15 (0xFF >> 4).
        ColorScaleCGA cga = new ColorScaleCGA(0, 0xFF >> 4);
        return cga.Int3ToString(val, 0, maxInt);
      default:
        return "";
      }
    }
  }
}
