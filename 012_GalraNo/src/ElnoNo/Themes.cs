using System.Drawing;
using System.Windows.Forms;

namespace ElnoNo
{
    /// <summary>
    /// Farben nach der manuell gesetzten Einstellung des Hosts (Program.LightTheme)
    /// ausgerichtet - nicht nach dem Windows-Theme.
    /// </summary>
    public static class Themes
    {
        /// <summary>Sekundärer Hintergrund</summary>
        public static Color Backcolor2
        {
            // Program.LightTheme is read on every access, so a changed setting applies at the next
            // read; colours already assigned to controls keep the old scheme.
            get { return Program.LightTheme ? Color.FromArgb(0xE5, 0xE5, 0xE5) : Color.FromArgb(0x31, 0x39, 0x46); }
        }

        /// <summary>Haupt-Hintergrund</summary>
        public static Color Backcolor
        {
            get { return Program.LightTheme ? Color.White : Color.FromArgb(0x3B, 0x44, 0x53); }
        }

        /// <summary>Haupt-Vordergrund/Text</summary>
        public static Color Forecolor
        {
            get { return Program.LightTheme ? Color.FromArgb(0x20, 0x20, 0x20) : Color.FromArgb(0xC8, 0xC8, 0xC8); }
        }
    }
}
