/*
 * Copies arrays of value types to and from raw byte buffers, prints a colour lookup table, and
 * enlarges a bitmap by whole-number pixel replication.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;

namespace RayTracerOpenCL
{
    public static class Utils
    {
        /// <summary>
        /// Unmanaged size of one element times the count, e.g. 100 elements of an 8-byte struct
        /// give 800 bytes.
        /// </summary>
        public static int GetSize<T>(T[] data)
        {
            return Marshal.SizeOf(typeof(T)) * data.Length;
        }

        public static void Serialize<T>(T[] data, ref byte[] bytearray)
        {
            int byteArraySize = bytearray.Length;
            int dataSize = Utils.GetSize<T>(data);
            // The buffer may be larger than needed; only its first dataSize bytes are overwritten.
            if (byteArraySize < dataSize)
                throw new Exception();
            // Pinning keeps the garbage collector from moving the array while Marshal.Copy reads
            // its memory.
            GCHandle h = GCHandle.Alloc(data, GCHandleType.Pinned);
            Marshal.Copy(h.AddrOfPinnedObject(), bytearray, 0, dataSize);
            h.Free();
        }

        public static void DeSerialize<T>(byte[] bytearray, ref T[] data)
        {
            int byteArraySize = bytearray.Length;
            // Size comes from the existing data array, so it must already have the target length,
            // and the byte count must match exactly.
            int dataSize = Utils.GetSize<T>(data);
            if (byteArraySize != dataSize)
                throw new Exception();
            GCHandle h = GCHandle.Alloc(data, GCHandleType.Pinned);
            Marshal.Copy(bytearray, 0, h.AddrOfPinnedObject(), byteArraySize);
            h.Free();
        }

        public static void PrintLookUpTable(double[] lookupTable)
        {
            System.Console.WriteLine("LookUp Table:");
            // Values are read as r,g,b triplets; any leftover after the last full triplet is not
            // printed.
            int numColors = lookupTable.Length / 3;
            for (int i= 0; i<numColors; i++)
            {                
                double r = lookupTable[i * 3 + 0];
                double g = lookupTable[i * 3 + 1];
                double b = lookupTable[i * 3 + 2];
                // Entry i is labelled 380 + 5*i, so entry 2 shows 390.
                int wl = 380 + 5 * i;                
                System.Console.WriteLine("    {{ {0,16:N12}, {1,16:N12}, {2,16:N12} }}, // {3}",r,g,b,wl );                
            }
        }

        public static Bitmap Stretch(this System.Drawing.Bitmap original, int xSize, int ySize)
        {
            // Integer division gives whole scale factors, each raised to at least 1, and the
            // smaller one is used so proportions hold: 100x50 into 350x200 gives 3 and 4, hence a
            // 300x150 result.
            int xFactor = xSize / original.Width;
            int yFactor = ySize / original.Height;
            if (xFactor < 1)
                xFactor = 1;
            if (yFactor < 1)
                yFactor = 1;
            // With no enlargement possible the same instance is returned, not a copy.
            if (xFactor == 1 && yFactor == 1)
                return original;
            int factor = Math.Min(xFactor, yFactor);
            Bitmap result = new Bitmap(factor * original.Width, factor * original.Height);            
            // Copy pixel data to the new bitmap
            for ( int x = 0; x < original.Width; x++)
            for ( int  y = 0; y < original.Height; y++)
            {
                Color c = original.GetPixel(x, y);
                for (int x_ = 0; x_ < factor; x_++)
                    for (int  y_ = 0; y_ < factor; y_++)
                        result.SetPixel(x * factor + x_, y * factor + y_, c);
            }
            return result;
        }           

    }
}
