/*
 * Color helpers that pick a readable text color for a given background and format a color's
 * channels as "RGB: r:g:b" text.
 */
using System.Drawing;
using System.Windows.Forms;

namespace FX64_Detector
{
    public static class Extension
    {
        public static Color GetContrastColor(this Color baseColor, bool bXORColor = true)
        {
            if (bXORColor)
            {
                // Inverts each channel, so the default background (53,56,57) becomes
                // (202,199,198).
                return Color.FromArgb(255 - baseColor.R, 255 - baseColor.G, 255 - baseColor.B);
            }
            else
            {
                // White only when R and G are each at most 128 and the channel sum is below 384;
                // otherwise black.
                if (baseColor.R <= 128 && baseColor.G <= 128 && baseColor.R + baseColor.B + baseColor.G < 384)
                    return Color.White;
                else
                    return Color.Black;
            }
        }

        public static string ToDisplayString(this Color color)
        {
            return $"RGB: {color.R}:{color.G}:{color.B}";
        }
    }
}
