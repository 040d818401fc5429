/*
 * Holds the 40-byte info header of an uncompressed 32-bit BMP and writes its fields in that
 * layout's fixed order: nine 4-byte values and two 2-byte values.
 */
using System.IO;

namespace RayTracerData
{
    public class BMPInfoHeader
    {
        int biSize = 40;
        int biWidth = -1;
        int biHeight = -1;
        short biPlanes = 1;
        short biBitCount = 32;
        int biCompression = 0;
        int biSizeImage = -1;
        int biXPelsPerMeter = 0;
        int biYPelsPerMeter = 0;
        int biClrUsed = 0;
        int biClrImportant = 0;

        public BMPInfoHeader(int rows, int cols)
        {
            biHeight = rows;
            biWidth = cols;
            // Four bytes per pixel, and 32-bit rows need no padding, so a 100 by 50 image gives
            // 20000.
            biSizeImage = cols * rows * 4;
        }

        public void Write(BinaryWriter w)
        {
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
}
