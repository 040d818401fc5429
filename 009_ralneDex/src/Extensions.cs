/*
 * Adds extension helpers: redrawing an image into a new bitmap of a chosen pixel format, reading
 * and writing named attributes on Inventor faces, face proxies and occurrences, and comparing or
 * rounding doubles. The attribute helpers only forward the item's AttributeSets to FX64_Utility,
 * so storage and lookup behaviour come from there.
 */
using Inventor;
using System.Drawing;
using System.Drawing.Imaging;
using System;

namespace ralneDex
{
    public static class Extensions
    {
        // Converts an image to a specified pixel format.
        // Compared to Image.Clone(), images that do not support access to individual pixels
        // are converted to a bitmap texture that does.
        public static Bitmap ConvertPixelSize(this Image inputImage, PixelFormat outputFormat)
        {
            // The new bitmap has the input's size and the requested format; the caller owns it and
            // should dispose it, and the input image is left untouched.
            Bitmap outputBitmap = new Bitmap(inputImage.Width, inputImage.Height, outputFormat);
            // Graphics.FromImage throws for indexed pixel formats, so outputFormat must be
            // non-indexed, such as Format32bppArgb; the using block releases the Graphics before
            // the bitmap is returned.
            using (Graphics g = Graphics.FromImage(outputBitmap))
            {
                // Render inputImage on outputImage
                g.DrawImage(inputImage, new Rectangle(0, 0, inputImage.Width, inputImage.Height));
            }

            return outputBitmap;
        }

        // Attribute extensions
        public static bool SetAttribute(this Inventor.Face item, string AttributeName, object AttributeValue, ValueTypeEnum ValueType = ValueTypeEnum.kStringType) =>
            FX64_Utility.SetAttribute(item.AttributeSets, AttributeName, ValueType, AttributeValue);

        /// <summary>
        /// Like the Face overload, this swaps the value and type arguments when calling
        /// FX64_Utility.SetAttribute; the type defaults to kStringType, so non-string values need
        /// an explicit ValueTypeEnum.
        /// </summary>
        public static bool SetAttribute(this Inventor.FaceProxy item, string AttributeName, object AttributeValue, ValueTypeEnum ValueType = ValueTypeEnum.kStringType) =>
            FX64_Utility.SetAttribute(item.AttributeSets, AttributeName, ValueType, AttributeValue);

        public static bool SetAttribute(this Inventor.ComponentOccurrence item, string AttributeName, object AttributeValue, ValueTypeEnum ValueType = ValueTypeEnum.kStringType) =>
            FX64_Utility.SetAttribute(item.AttributeSets, AttributeName, ValueType, AttributeValue);

        /// <summary>
        /// These three overloads pass no fallback, so the result for a missing attribute is
        /// whatever FX64_Utility.GetAttribute&lt;T&gt; produces.
        /// </summary>
        public static T GetAttribute<T>(this Inventor.FaceProxy item, string AttributeName) =>
            FX64_Utility.GetAttribute<T>(item.AttributeSets, AttributeName);

        public static T GetAttribute<T>(this Inventor.Face item, string AttributeName) =>
            FX64_Utility.GetAttribute<T>(item.AttributeSets, AttributeName);

        public static T GetAttribute<T>(this Inventor.ComponentOccurrence item, string AttributeName) =>
            FX64_Utility.GetAttribute<T>(item.AttributeSets, AttributeName);

        /// <summary>
        /// These overloads hand DefaultValue through unchanged for FX64_Utility to use.
        /// </summary>
        public static T GetAttribute<T>(this Inventor.FaceProxy item, string AttributeName, T DefaultValue) =>
            FX64_Utility.GetAttribute<T>(item.AttributeSets, AttributeName, DefaultValue);

        public static T GetAttribute<T>(this Inventor.Face item, string AttributeName, T DefaultValue) =>
            FX64_Utility.GetAttribute<T>(item.AttributeSets, AttributeName, DefaultValue);

        public static T GetAttribute<T>(this Inventor.ComponentOccurrence item, string AttributeName, T DefaultValue) =>
            FX64_Utility.GetAttribute<T>(item.AttributeSets, AttributeName, DefaultValue);

        // WithinTolerance for rounding errors
        public static bool WithinTolerance(this double value1, double value2, double Tolerance = 1E-08) =>
            Math.Abs(value1 - value2) < Tolerance;

        // Rounding
        public static double Round(this double originalValue, int decimals) =>
            Math.Round(originalValue, decimals);
    }
}
