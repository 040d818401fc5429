/*
 * Lays out one or more data windows in a grid on a single image, with a one-pixel frame line
 * between neighbouring windows and none after the last. The constructor sets the sizes and then
 * calls the subclass's Open and WriteHeader, so a writer is ready for pixels once built. Data is
 * either given directly to Write, or placed window by window with SetWindow and then sent with
 * Write(min, max). Close ends the file.
 */
namespace RayTracerData
{
    public abstract class ImageWriter
    {
        protected string fname;
        protected int rowPixels;
        protected int colPixels;
        protected int maxInt;
        protected int zoom;
        protected int xwindows, ywindows;
        protected PlotColorScale type;
        protected double[,] internData;

        public abstract void Open();

        public abstract void Close();

        public abstract void WriteHeader();

        public abstract void Write(double[,] data, double min, double max);

        public ImageWriter(string base_fname, int _rowPixels, int _colPixels, PlotColorScale _type = PlotColorScale.GrayScale, int _maxInt = 65535, int _zoom = 1)
            : this(base_fname, 1, 1, _rowPixels, _colPixels, _type, _maxInt, _zoom)
        {
        }

        public ImageWriter(string base_fname, int _ywindows, int _xwindows, int _rowPixelsPerWindow, int _colPixelsPerWindow, PlotColorScale _type = PlotColorScale.GrayScale, int _maxInt = 65535, int _zoom = 1)
        {
            // Two windows of 100 rows give 2 * 101 - 1 = 201 rows: 100, one frame row, then 100.
            rowPixels = _ywindows * (1 + _rowPixelsPerWindow) -1;
            colPixels = _xwindows * (1 + _colPixelsPerWindow) - 1;
            maxInt = _maxInt;
            type = _type;
            zoom = _zoom;
            xwindows = _xwindows;
            ywindows = _ywindows;
            internData = null;
            fname = base_fname;
            // These virtual calls run before a subclass constructor body, so overrides may use
            // only the fields set above.
            Open();
            WriteHeader();
        }

        public void Write(double min, double max)
        {
            // ResetWindows or SetWindow must have run first; otherwise the data is null.
            Write(internData, min, max);
        }

        public void ResetWindows()
        {
            if (internData == null)
                internData = new double[rowPixels, colPixels];
            for (int y = 0; y < rowPixels; y++)
                for (int x = 0; x < colPixels; x++)
                    internData[y, x] = 0.0;
        }

        public void SetWindow(int ywin, int xwin, double[,] data, double frame = 0.0)
        {
            if (internData == null)
                ResetWindows();
            // Inverts the layout formula. With 201 rows and 2 windows, (201 + 1) / 2 - 1 = 100
            // rows per window, and window 1 starts at row 101. The data must be at least that
            // size.
            int rowPixelsOfWindow = (rowPixels + 1) / ywindows - 1;
            int colPixelsOfWindow = (colPixels + 1) / xwindows - 1;
            int ywinPos = ywin * (rowPixelsOfWindow + 1);
            int xwinPos = xwin * (colPixelsOfWindow + 1);
            int rowEnd = ywinPos + rowPixelsOfWindow;
            int colEnd = xwinPos + colPixelsOfWindow;
            int i = ywinPos;
            int sy;
            for (sy = 0; i < rowEnd; i++, sy++)
            {
                int j = xwinPos;
                int sx=0;
                for ( ; j < colEnd; j++, sx++)
                    internData[i, j] = data[sy, sx];
                // Frame pixels go to the right of and below a window only when they fall inside
                // the image, so the last window in each row or column gets none.
                if (colEnd < colPixels)
                {
                    internData[i, colEnd] = frame;
                }
            }
            if (rowEnd < rowPixels)
            {
                for (i = xwinPos; i < colEnd; i++) 
                    internData[rowEnd, i] = frame;
                if (colEnd < colPixels)
                    internData[rowEnd, colEnd] = frame;
            }
        }

    }
}
