/*
 * Converts a scalar sample into integer output levels, either as decimal text or as a packed
 * 32-bit colour. It first scales min..max onto 0..1 and then scales that onto an integer range.
 * normalizeGray and the red, green and blue hooks are virtual so that colour subclasses can
 * reshape each step; here all three channels return the same value.
 */
using System;
using System.Linq;
using RTMath;

namespace RayTracerData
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

        /// <summary>
        /// Not clamped: with min 0 and max 10, a sample of 12 gives 1.2.
        /// </summary>
        protected virtual double normalizeGray(double value)
        {
            return (value - min) / (max - min);
        }

        /// <summary>
        /// Maps 0..1 onto the integer range using Math.Round, which rounds halves to even: 0.5 on
        /// 0..255 gives 127.5, which rounds to 128. An empty or inverted range returns the rounded
        /// input unscaled.
        /// </summary>
        public int normalizeUnit(double color, int normalize_min,int normalize_max)
        {
            if (normalize_max <= normalize_min)
                return (int)Math.Round(color);
            return (int)Math.Round(normalize_min + color * (normalize_max - normalize_min));
        }

        public string IntToString(double value, int normalize_min = 0, int normalize_max = 65535)
        {
            double _gray = normalizeGray(value);
            // The range limits are forced into 0..65535 before scaling.
            int _val = normalizeUnit(_gray, Math.Max(normalize_min, 0), Math.Min(normalize_max, 65535));
            return String.Format("{0}", _val);
        }

        public string Int3ToString(double value, int normalize_min = 0, int normalize_max = 65535)
        {
            double _gray = normalizeGray(value);
            int _red = normalizeUnit(red(_gray), Math.Max(normalize_min, 0), Math.Min(normalize_max, 65535));
            int _green = normalizeUnit(green(_gray), Math.Max(normalize_min, 0), Math.Min(normalize_max, 65535));
            int _blue = normalizeUnit(blue(_gray), Math.Max(normalize_min, 0), Math.Min(normalize_max, 65535));

            return String.Format("{0} {1} {2}", _red, _green, _blue);
        }

        /// <summary>
        /// Packs the result as 0x00RRGGBB. The bytes are laid out high to low and reversed on
        /// little-endian hosts, so ToUInt32 reads the same number on either byte order. Channel
        /// values outside 0..1 scale past 0..255 before the byte cast.
        /// </summary>
        public uint Int3ToBin(double value, int normalize_min = 0, int normalize_max = 255)
        {
            double _gray = normalizeGray(value);
            byte[] ret = new byte[4];
            ret[0] = 0;
            ret[1] = (byte)normalizeUnit(red(_gray), Math.Max(normalize_min, 0), Math.Min(normalize_max, 255));
            ret[2]  = (byte)normalizeUnit(green(_gray), Math.Max(normalize_min, 0), Math.Min(normalize_max, 255));
            ret[3] = (byte)normalizeUnit(blue(_gray), Math.Max(normalize_min, 0), Math.Min(normalize_max, 255));
            if (BitConverter.IsLittleEndian)
                Array.Reverse(ret);

            return BitConverter.ToUInt32(ret, 0);
        }

        protected virtual double red(double gray)
        {
            return gray;
        }

        protected virtual double green(double gray)
        {
            return gray;
        }

        protected virtual double blue(double gray)
        {
            return gray;
        }
    }
}
