namespace RayTracerDataModel {
  /// <summary>
  /// Used to write images.
  /// </summary>
  public abstract class ImageWriter {
    // file name
    protected string fname;
    // row of the image (y size)
    protected int rowPixels;
    // column of the image (x size)
    protected int colPixels;
    // maximal number in the line
    protected int maxInt;
    // how many pixels for one pixel
    protected int zoom;
    // number of windows
    protected int xwindows;
    protected int ywindows;
    // color scale
    protected PlotColorScale type;
    protected double[,] internData;

    /// <summary>
    /// opens the file
    /// </summary>
    public abstract void Open();
    /// <summary>
    /// closes the file
    /// </summary>
    public abstract void Close();
    /// <summary>
    /// writes the header of the file
    /// </summary>
    public abstract void WriteHeader();
    /// <summary>
    /// writes the image defined in data
    /// </summary>
    public abstract void Write(double[,] data, double min, double max);

    /// <summary>
    /// A single window: with 1x1 windows the size formula gives back exactly the requested pixels.
    /// </summary>
    public ImageWriter(string base_fname, int _rowPixels, int _colPixels, PlotColorScale _type = PlotColorScale.GrayScale, int _maxInt = 65535, int _zoom = 1)
      : this(base_fname, 1, 1, _rowPixels, _colPixels, _type, _maxInt, _zoom) {
    }
    public ImageWriter(string base_fname, int _ywindows, int _xwindows, int _rowPixelsPerWindow, int _colPixelsPerWindow, PlotColorScale _type = PlotColorScale.GrayScale, int _maxInt = 65535, int _zoom = 1) {
      // vzpocitam atributy, jednou pouzivana pri ruznych dalsich typech obrazku
      rowPixels = _ywindows * (1 + _rowPixelsPerWindow) - 1;
      colPixels = _xwindows * (1 + _colPixelsPerWindow) - 1;
      maxInt = _maxInt;
      type = _type;
      zoom = _zoom;
      xwindows = _xwindows;
      ywindows = _ywindows;
      internData = null;
      // otevru soubor a zapisu header (pokud patri k danemu obrazku)
      fname = base_fname;
      // Virtual calls from a base constructor: subclass Open and WriteHeader run before any
      // subclass constructor body, so they may only use fields set above.
      Open();
      WriteHeader();
    }

    public void Write(double min, double max) {
      Write(internData, min, max);
    }

    public void ResetWindows() {
      if(internData == null) {
        internData = new double[rowPixels, colPixels];
      }
      // vynuluji data
      for(int j = 0; j < rowPixels; j++) {
        for(int k = 0; k < colPixels; k++) {
          internData[j, k] = 0;
        }
      }
    }
    public void SetWindow(int ywin, int xwin, double[,] data, double frame = 0) {
      if(internData == null) {
        ResetWindows();
      }
      // Inverts the constructor formula: (21+1)/2-1 = 10 pixels per window.
      int rowWindowSize = (rowPixels + 1) / ywindows - 1;
      int colWindowSize = (colPixels + 1) / xwindows - 1;
      // souradnice leveho horniho rohu okenka
      int rowX = ywin * (rowWindowSize + 1);
      int colX = xwin * (colWindowSize + 1);
      // souradnice praveho dolniho rohu okenka
      int rowXX = rowX + rowWindowSize;
      int colXX = colX + colWindowSize;
      // zapisuji data
      for(int i = rowX, k = 0; i < rowXX; i++, k++) {
        for(int j = colX, l = 0; j < colXX; j++, l++) {
          internData[i, j] = data[k, l];
        }
        // The right frame column is skipped for the last window column, because no frame line
        // exists past the image edge.
        if(colXX < colPixels) {
          internData[i, colXX] = frame;       //zapisuju pomocny radek
        }
      }
      if(rowXX < rowPixels) { // az po cyklu muzu napsat, protoze jsem v nem zapisoval i radek "pomocny radek"
        for(int j = colX; j < colXX; j++) {
          internData[rowXX, j] = frame;
        }
        if(colXX < colPixels) {
          internData[rowXX, colXX] = frame;
        }
      }
    }
  }
}
