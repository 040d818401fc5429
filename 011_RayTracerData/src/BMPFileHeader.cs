/*
 * Builds the 14-byte BMP file header and writes its fields in file order; the constructor fixes
 * the total file size from the image dimensions at 4 bytes per pixel.
 */
using System.IO;

namespace RayTracerData
{
    //http://www.fileformat.info/format/bmp/egff.htm
    //http://en.wikipedia.org/wiki/BMP_file_format
    //http://www.tutok.sk/fastgl/bitmap.html
    public class BMPFileHeader
    {
        char bfB = 'B';
        char bfM = 'M';
        int bfSize = -1; //File size in bytes
        short bfReserved1 = 0;
        short bfReserved2 = 0;
        int bfOffBits = 54; //Pixel array offset or 14+40

        public BMPFileHeader(int rows, int cols)
        {
            // 10 rows by 10 cols gives 54 + 10 * 10 * 4 = 454.
            bfSize = bfOffBits + rows * cols * 4;
        }

        public void Write(BinaryWriter w)
        {
            // Each char takes one byte only under a single-byte writer encoding such as the
            // default UTF-8; the ints and shorts are written little-endian, as BMP requires.
            w.Write(bfB);
            w.Write(bfM);
            w.Write(bfSize);
            w.Write(bfReserved1);
            w.Write(bfReserved2);
            w.Write(bfOffBits);
        }
    }
}
