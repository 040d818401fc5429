using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ralneDex
{
    /// <summary>
    /// Bitmaps with any alpha below 255 go through an icon so a mask can carry transparency; all
    /// other images, and failed icon attempts, go through AxHost.
    /// </summary>
    internal static class IPictureDispHelper
    {
        private const int IconType = 3;  // From WinGdi.h

        [DllImport("oleaut32.dll", EntryPoint = "OleCreatePictureIndirect", PreserveSig = false)]
        private static extern void OleCreatePictureIndirect(
            ref PictureDescription description,
            ref System.Guid iid,
            [MarshalAs(UnmanagedType.Bool)] bool own,
            [MarshalAs(UnmanagedType.IUnknown)] out object picture);

        [DllImport("gdi32.dll", EntryPoint = "CreateDIBSection")]
        private static extern System.IntPtr CreateDIBSection(
            System.IntPtr dc,
            ref BitmapHeader header,
            int usage,
            out System.IntPtr bits,
            System.IntPtr section,
            int offset);

        [DllImport("gdi32.dll", EntryPoint = "CreateBitmap")]
        private static extern System.IntPtr CreateBitmap(
            int width,
            int height,
            int planes,
            int bitsPerPixel,
            byte[] bits);

        [DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
        private static extern bool DeleteObject(System.IntPtr handle);

        [DllImport("user32.dll", EntryPoint = "CreateIconIndirect")]
        private static extern System.IntPtr CreateIconIndirect(
            ref IconParts parts);

        [DllImport("user32.dll", EntryPoint = "DestroyIcon")]
        private static extern bool DestroyIcon(System.IntPtr icon);

        /// <summary>
        /// Converts an Image object to an IPictureDisp object.
        /// Bitmaps with transparent pixels are converted to an icon picture.
        /// </summary>
        /// <param name="image">Image to convert</param>
        /// <returns>An IPictureDisp object</returns>
        public static stdole.IPictureDisp ImageToIPictureDisp(Image image)
        {
            // Only Bitmap instances are checked; other Image types go straight to a bitmap
            // picture.
            if (image is Bitmap bitmap && HasTransparency(bitmap))
            {
                try
                {
                    return IconPicture(bitmap);
                }
                catch (System.Exception e)
                {
                    // An icon failure is logged and falls back to a plain bitmap picture, so the
                    // caller still gets a picture but without the transparency mask.
                    FX64_Utility.LogException(e);
                }
            }
            return ImageToBitmapPicture(image);
        }

        public static stdole.IPictureDisp ImageToBitmapPicture(Image image)
        {
            return PictureHost.Convert(image);
        }

        private static bool HasTransparency(Bitmap bitmap)
        {
            // Formats without alpha skip the per-pixel GetPixel scan, and the scan stops at the
            // first pixel with alpha below 255.
            if (!Image.IsAlphaPixelFormat(bitmap.PixelFormat))
                return false;
            // Here x walks rows and y walks columns, matching GetPixel(column, row).
            for (int x = 0; x < bitmap.Height; x++)
                for (int y = 0; y < bitmap.Width; y++)
                    if (bitmap.GetPixel(y, x).A < 255)
                        return true;
            return false;
        }

        /// <summary>
        /// Convert a bitmap's ARGB pixels to an icon handle.
        /// Windows icons are ARGB at the core, with the mask providing
        /// on/off control, wasting a fair bit of the alpha channel.
        /// </summary>
        /// <param name="bitmap">Bitmap pixels</param>
        /// <returns>A system icon handle</returns>
        private static System.IntPtr CreateIcon(Bitmap bitmap)
        {
            var width = bitmap.Width;
            var height = bitmap.Height;
            // A negative height makes a top-down DIB, so row 0 is the top row, the same order the
            // LockBits copy fills pixels.
            var header = new BitmapHeader
            {
                Size = Marshal.SizeOf(typeof(BitmapHeader)),
                Width = width,
                Height = -height,
                Planes = 1,
                BitCount = 32
            };
            var pixels = new int[width * height];
            // Locking as Format32bppArgb yields one ARGB int per pixel whatever the source format.
            var data = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, width, height),
                System.Drawing.Imaging.ImageLockMode.ReadOnly,
                System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            try
            {
                // Rows are copied one at a time because Stride may include padding; pixels ends up
                // packed at exactly width ints per row.
                for (var y = 0; y < height; y++)
                {
                    Marshal.Copy(
                        System.IntPtr.Add(data.Scan0, y * data.Stride),
                        pixels, y * width, width);
                }
            }
            finally
            {
                bitmap.UnlockBits(data);
            }

            // This counts bytes per mask row, padded to 16 bits: width 20 gives
            // (20 + 15) / 16 * 2 = 4 bytes.
            var bytesPerMaskLine = (width + 15) / 16 * 2;  // Must be word (16 bit) aligned
            var mask = new byte[bytesPerMaskLine * height];
            for (var y = 0; y < height; y++)
            {
                for (var x = 0; x < width; x++)
                {
                    // Only fully transparent pixels set a mask bit; partly transparent pixels rely
                    // on the alpha in the color bitmap.
                    if ((pixels[y * width + x] >> 24) == 0)
                    {
                        var index = y * bytesPerMaskLine + x / 8;
                        // The high bit of each byte is the leftmost pixel: x = 10 goes to byte 1,
                        // bit 0x80 >> 2 = 0x20.
                        mask[index] |= (byte)(0x80 >> x % 8);
                    }
                }
            }

            var parts = new IconParts() { IsIcon = 1 };
            try
            {
                parts.Color = CreateDIBSection(System.IntPtr.Zero, ref header, 0, out System.IntPtr bits,
                    System.IntPtr.Zero, 0);
                if (parts.Color == System.IntPtr.Zero)
                    throw new System.InvalidOperationException("CreateDIBSection");
                // bits points into memory owned by parts.Color, so the pixels must be copied
                // before the icon is built.
                Marshal.Copy(pixels, 0, bits, pixels.Length);
                parts.Mask = CreateBitmap(width, height, 1, 1, mask);
                var icon = CreateIconIndirect(ref parts);
                if (icon == System.IntPtr.Zero)
                    throw new System.InvalidOperationException("CreateIconIndirect");
                return icon;
            }
            finally
            {
                // CreateIconIndirect keeps its own copies of both bitmaps, so these are deleted on
                // success as well as on failure.
                if (parts.Color != System.IntPtr.Zero)
                    DeleteObject(parts.Color);
                if (parts.Mask != System.IntPtr.Zero)
                    DeleteObject(parts.Mask);
            }
        }

        /// <summary>
        /// Create a stdole.IPictureDisp icon object from a bitmap.
        /// </summary>
        /// <param name="bitmap">Bitmap pixels</param>
        /// <returns>An stdole.IPictureDisp object</returns>
        private static stdole.IPictureDisp IconPicture(Bitmap bitmap)
        {
            var handle = CreateIcon(bitmap);
            var description = new PictureDescription
            {
                Size = Marshal.SizeOf(typeof(PictureDescription)),
                Type = IconType,
                Handle = handle
            };
            var iid = typeof(stdole.IPictureDisp).GUID;
            try
            {
                // Passing true hands the icon handle to the picture object, which destroys it when
                // released; only on failure is it destroyed here.
                OleCreatePictureIndirect(ref description, ref iid, true, out object picture);
                return (stdole.IPictureDisp)picture;
            }
            catch
            {
                DestroyIcon(handle);
                throw;
            }
        }

        // Internal window used to convert System.Drawing.Image to stdole.IPictureDisp
        private sealed class PictureHost : AxHost
        {
            /// <summary>
            /// Derives from AxHost only to reach its protected static GetIPictureDispFromPicture;
            /// Convert is static, so no instance is created.
            /// </summary>
            public PictureHost() : base(string.Empty)
            {
            }

            public static stdole.IPictureDisp Convert(Image image)
            {
                return (stdole.IPictureDisp)GetIPictureDispFromPicture(image);
            }
        }

        /// <summary>Bitmap header definition</summary>
        private struct BitmapHeader
        {
            /// <summary>
            /// Field order and widths must match the native BITMAPINFOHEADER, and Size must hold
            /// Marshal.SizeOf of this struct.
            /// </summary>
            public int Size;
            public int Width;
            public int Height;
            public short Planes;
            public short BitCount;
            public int Compression;
            public int SizeImage;
            public int XPelsPerMeter;
            public int YPelsPerMeter;
            public int ColorsUsed;
            public int ColorsImportant;
        }

        /// <summary>Used to pass optional salient information about an icon.
        /// The caller allocates and passes memory for the structure, but does
        /// not have to fill all the structure's members before calling the function.
        /// </summary>
        private struct IconParts
        {
            public int IsIcon; /* specifies whether the structure defines an icon or a cursor.
                                * a nonzero value specifies an icon, or zero specifies a cursor. */

            public int HotspotX; // the x-coordinate that defines the horizontal position of the cursor hotspot.
            public int HotspotY; // the y-coordinate that defines the vertical position of the cursor hotspot.
            public System.IntPtr Mask; // a bitmap that contains the icon or cursor mask.
            public System.IntPtr Color; // a bitmap that contains the icon or cursor color data.
        }

        /// <summary>
        /// IPictureDisp memory description
        /// </summary>
        private struct PictureDescription
        {
            public int Size;
            public int Type;
            public System.IntPtr Handle;
            /// <summary>
            /// Unused fills the second handle slot of the native union, so Size matches what
            /// OleCreatePictureIndirect expects.
            /// </summary>
            public System.IntPtr Unused;
        }
    }
}
