// Stands in for Microsoft.VisualBasic.Compatibility.VB6.Support (the VB6 compatibility library, not
// in Mono): the picture conversions the add-ins call for their ribbon icons. A picture is a plain
// managed stdole.IPictureDisp that keeps the image; IPictureDispToImage gives it back.
using System;
using System.Drawing;

namespace Microsoft.VisualBasic.Compatibility.VB6
{
    public static class Support
    {
        /// <summary>Wraps an image as an OLE picture (null stays null).</summary>
        public static object ImageToIPictureDisp(Image img)
        {
            return img == null ? null : new PictureDisp(img);
        }

        /// <summary>The image of a picture made by ImageToIPictureDisp (else null).</summary>
        public static Image IPictureDispToImage(object pict)
        {
            return (pict as PictureDisp)?.Image;
        }
    }

    /// <summary>An OLE picture holding a managed image.</summary>
    public sealed class PictureDisp : stdole.IPictureDisp
    {
        public PictureDisp(Image image)
        {
            Image = image;
        }

        public Image Image { get; private set; }

        // HIMETRIC units (0.01 mm) at 96 dpi, as OLE pictures report their size.
        private static int Himetric(int pixels) { return (int)Math.Round(pixels * 2540.0 / 96.0); }

        public int Handle { get { return 0; } }
        public int hPal { get { return 0; } set { } }
        public short Type { get { return 1; } }
        public int Width { get { return Himetric(Image.Width); } }
        public int Height { get { return Himetric(Image.Height); } }

        public void Render(int hdc, int x, int y, int cx, int cy, int xSrc, int ySrc, int cxSrc, int cySrc, IntPtr prcWBounds) { }
    }
}
