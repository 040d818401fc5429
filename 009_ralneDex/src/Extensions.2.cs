/*
 * Adds extension methods that route attribute reads and writes on Inventor faces, face proxies and
 * occurrences to shared FX64_Utility helpers through each object's AttributeSets, plus small
 * numeric helpers and a bitmap pixel-format conversion.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using Inventor;
using FX64_Detector;
using SysaTra;
using GeometryDefinitions;
using Face = Inventor.Face;

namespace ralneDex
{
    /// <summary>
    /// Custom extensions
    /// 
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Converts the bitmap to another PixelFormat
        /// </summary>
        public static Bitmap ConvertPixelSize(this Image inputImage, System.Drawing.Imaging.PixelFormat outputFormat)
        {
            // The new bitmap has the source's size and the requested format; Graphics.FromImage
            // below throws for indexed pixel formats, so outputFormat must be a non-indexed one.
            Bitmap newImage = new Bitmap(inputImage.Width, inputImage.Height, outputFormat);
            using (Graphics G = Graphics.FromImage(newImage))
            {
                // Drawing into a rectangle of the source's own size copies pixels without scaling;
                // the using block disposes the Graphics, while the returned bitmap belongs to the
                // caller to dispose.
                G.DrawImage(inputImage, new Rectangle(0, 0, inputImage.Width, inputImage.Height));
            }

            return newImage;
        }


        /// <summary>
        /// All three SetAttribute overloads pass ValueType before AttributeValue to the helper, the
        /// reverse of their own parameter order; by default the value is stored as a string.
        /// </summary>
        public static bool SetAttribute(this Face item, string AttributeName, object AttributeValue, ValueTypeEnum ValueType = ValueTypeEnum.kStringType)
        {
            return FX64_Utility.SetAttribute(item.AttributeSets, AttributeName, ValueType, AttributeValue);
        }

        public static bool SetAttribute(this FaceProxy item, string AttributeName, object AttributeValue, ValueTypeEnum ValueType = ValueTypeEnum.kStringType)
        {
            return FX64_Utility.SetAttribute(item.AttributeSets, AttributeName, ValueType, AttributeValue);
        }

        public static bool SetAttribute(this ComponentOccurrence item, string AttributeName, object AttributeValue, ValueTypeEnum ValueType = ValueTypeEnum.kStringType)
        {
            return FX64_Utility.SetAttribute(item.AttributeSets, AttributeName, ValueType, AttributeValue);
        }

        /// <summary>
        /// These overloads have no default value and forward straight to the helper, which decides
        /// what happens when the attribute is missing.
        /// </summary>
        public static T GetAttribute<T>(this FaceProxy item, string AttributeName)
        {
            return FX64_Utility.GetAttribute<T>(item.AttributeSets, AttributeName);
        }

        public static T GetAttribute<T>(this Face item, string AttributeName)
        {
            return FX64_Utility.GetAttribute<T>(item.AttributeSets, AttributeName);
        }

        public static T GetAttribute<T>(this ComponentOccurrence item, string AttributeName)
        {
            return FX64_Utility.GetAttribute<T>(item.AttributeSets, AttributeName);
        }
        public static T GetAttribute<T>(this FaceProxy item, string AttributeName, T DefaultValue)
        {
            return FX64_Utility.GetAttribute<T>(item.AttributeSets, AttributeName, DefaultValue);
        }

        public static T GetAttribute<T>(this Face item, string AttributeName, T DefaultValue)
        {
            return FX64_Utility.GetAttribute<T>(item.AttributeSets, AttributeName, DefaultValue);
        }

        public static T GetAttribute<T>(this ComponentOccurrence item, string AttributeName, T DefaultValue)
        {
            return FX64_Utility.GetAttribute<T>(item.AttributeSets, AttributeName, DefaultValue);
        }


        /// <summary>
        /// The comparison is strictly less than, so a difference equal to Tolerance counts as
        /// outside; 0.1 + 0.2 and 0.3 differ by about 5.6e-17 and pass with the default 1e-8.
        /// </summary>
        public static bool WithinTolerance(this double value1, double value2, double Tolerance = 1e-8)
        {
            return Math.Abs(value1 - value2) < Tolerance;
        }

        /// <summary>
        /// Math.Round uses banker's rounding here, so 2.5.Round(0) is 2 and 3.5.Round(0) is 4.
        /// </summary>
        public static double Round(this double originalValue, int decimals)
        {
            return Math.Round(originalValue, decimals);
        }

    }
}
