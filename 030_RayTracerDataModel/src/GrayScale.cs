/*
 * Turns a scalar into gray levels or channel values: normalizeGray maps it linearly from min..max
 * to 0..1, the virtual red, green and blue hooks turn that fraction into per-channel fractions,
 * and normalizeUnit rounds each one into an integer range. Subclasses can override the hooks or
 * the mapping, while the base class gives all three channels the same value.
 */
using System;
using System.Linq;

namespace RayTracerDataModel
{
    public class GrayScale
    {
        protected double min;
        protected double max;

        public GrayScale(double _min, double _max)
        {
            min = _min;
            max = _max;
        }

        protected virtual double normalizeGray(double value)
        {
            return (value - min) / (max - min); // normalize to 0..1
        }

        /// <summary>
        /// An empty or reversed target range only rounds the fraction, so 0.6 becomes 1.
        /// </summary>
        public int normalizeUnit (double color, int normalize_min, int normalize_max)
        {
            if (normalize_max <= normalize_min)
                return (int)Math.Round(color);

            return (int)Math.Round(normalize_min + color * (normalize_max - normalize_min));
        }

        /// <summary>
        /// The limits are clamped to 0..65535 first; value 5 with min 0 and max 10 gives gray 0.5
        /// and then Math.Round(32767.5), which rounds to the even 32768.
        /// </summary>
        public string IntToString(double value, int normalize_min = 0 , int normalize_max = 65535)
        {
            double gray = normalizeGray(value);
            int color = normalizeUnit(gray, Math.Max(normalize_min, 0), Math.Min(normalize_max, 65535));

            return String.Format("{0}", color);
        }
        public string Int3ToString(double value, int normalize_min = 0, int normalize_max = 65535)
        {
            double gray = normalizeGray(value);
            int red = normalizeUnit(this.red(gray), Math.Max(normalize_min, 0), Math.Min(normalize_max, 65535));
            int green = normalizeUnit(this.green(gray), Math.Max(normalize_min, 0), Math.Min(normalize_max, 65535));
            int blue = normalizeUnit(this.blue(gray), Math.Max(normalize_min, 0), Math.Min(normalize_max, 65535));
            return String.Format("{0} {1} {2}", red, green, blue);
        }
        /// <summary>
        /// The bytes [0, r, g, b] are reversed on little-endian machines before being read back in
        /// native order, so on either byte order the result is 0x00RRGGBB.
        /// </summary>
        public uint Int3ToBin(double value, int normalize_min=0, int normalize_max = 255)
        {
            double gray = normalizeGray(value);
            byte[] value_uint = new byte[4];
            value_uint[0] = 0; // alpha is not used
            value_uint[1] = (byte)normalizeUnit(red(gray), Math.Max(normalize_min, 0), Math.Min(normalize_max, 255));
            value_uint[2] = (byte)normalizeUnit(green(gray), Math.Max(normalize_min, 0), Math.Min(normalize_max, 255));
            value_uint[3] = (byte)normalizeUnit(blue(gray), Math.Max(normalize_min, 0), Math.Min(normalize_max, 255));
            if (BitConverter.IsLittleEndian)
            {
                // Windows bitmap format is endian based
                Array.Reverse(value_uint);
            }
            return BitConverter.ToUInt32(value_uint, 0);

        }

        protected virtual double red(double gray)  { return gray; }
        protected virtual double green(double gray){ return gray; }
        protected virtual double blue(double gray) { return gray; } // no coloring
    }
}
