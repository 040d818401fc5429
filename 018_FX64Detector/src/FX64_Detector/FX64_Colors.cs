/*
 * Holds one process-wide fore and back color pair that controls read when they are built or
 * painted, defaulting to dark gray on (53,56,57).
 */
using System.Drawing;

namespace FX64_Detector
{
    public static class FX64_Colors
    {
        private static Color foreColor = Color.DarkGray;
        public static Color ForeColor { get { return foreColor; } set { foreColor = value; } }

        private static Color backColor = Color.FromArgb(53, 56, 57);
        public static Color BackColor { get { return backColor; } set { backColor = value; } }
    }
}
