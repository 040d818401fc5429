/*
 * Returns UI colors that are picked again on every read from Program.LightTheme: a main
 * background, a second background and a text color.
 */
using System.Drawing;

namespace ElnoNo
{
    public static class Themes
    {
        public static Color Backcolor => Program.LightTheme ? Color.White : Color.FromArgb(59, 68, 83);
        public static Color Backcolor2 => Program.LightTheme ? Color.FromArgb(229, 229, 229) : Color.FromArgb(49, 57, 70);
        public static Color Forecolor => Program.LightTheme ? Color.FromArgb(32, 32, 32) : Color.FromArgb(200, 200, 200);
    }
}
