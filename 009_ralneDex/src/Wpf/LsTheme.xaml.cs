/*
 * Builds the Ls.* brush set for WPF views in one of two palettes chosen by the dark flag. The
 * scroll-bar dictionary is merged first, and then each key gets its own frozen solid brush.
 * WpfDialog.SetView merges this dictionary into a hosted view and binds the view's background and
 * foreground to Ls.Window and Ls.Text.
 */
using System.Windows;
using System.Windows.Media;

namespace ralneDex.Wpf
{
    /// <summary>themes the TORDARIX_Controls drawn by iLLumina: the app window colours</summary>
    internal sealed partial class LsTheme : ResourceDictionary
    {
        internal LsTheme(bool dark)
        {
            InitializeComponent();
            MergedDictionaries.Add(new LsScrollBars(dark));
            Brush("Ls.Window", dark ? "#3B4453" : "#F1F0EF");
            Brush("Ls.Text", dark ? "#DCDCDC" : "#3F4156");
            Brush("Ls.TextDisabled", dark ? "#808A9B" : "#9A9CA6");
            Brush("Ls.Input", dark ? "#2C3441" : "#FFFFFF");
            Brush("Ls.InputText", dark ? "#C9D1DE" : "#1F2226");
            Brush("Ls.Line", dark ? "#4D576A" : "#C4C7CD");
            Brush("Ls.Border", dark ? "#5C677B" : "#ABB0B8");
            // Accent and SelectedText are the same in both palettes.
            Brush("Ls.Accent", "#0696D7");
            Brush("Ls.Selected", dark ? "#4B71A8" : "#3B78C4");
            Brush("Ls.SelectedInactive", dark ? "#435D7E" : "#7C9BC4");
            Brush("Ls.SelectedText", "#FFFFFF");
            Brush("Ls.Header", dark ? "#323A48" : "#E3E4E7");
            Brush("Ls.HeaderText", dark ? "#B8C0CD" : "#3F4156");
            // flat buttons shaded like the window background
            Brush("Ls.Button", dark ? "#465165" : "#E3E4E7");
            Brush("Ls.ButtonHover", dark ? "#536078" : "#D3D6DB");
            Brush("Ls.ButtonPressed", dark ? "#617089" : "#C4C7CD");
        }

        /// <summary>
        /// Each call replaces any brush already stored under that key.
        /// </summary>
        private void Brush(string key, string color)
        {
            var brush = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(color));
            brush.Freeze(); // frozen so the brushes can be shared between hosts
            this[key] = brush;
        }
    }
}
