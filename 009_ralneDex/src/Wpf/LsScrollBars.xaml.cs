/*
 * Fills a resource dictionary with three frozen scroll-bar brushes chosen by the dark flag;
 * LsTheme merges it into its own dictionary.
 */
using System.Windows;
using System.Windows.Media;

namespace ralneDex.Wpf
{
    /// <summary>Scroll bars in the shared light or dark palette for the WPF dialogs.</summary>
    internal sealed partial class LsScrollBars : ResourceDictionary
    {
        internal LsScrollBars(bool dark)
        {
            InitializeComponent();
            var track = Brush(dark ? "#323A48" : "#E3E4E7");
            this["Ls.ScrollTrack"] = track;
            this["Ls.ScrollThumb"] = Brush(dark ? "#5C677B" : "#ABB0B8");
            this["Ls.ScrollArrow"] = Brush(dark ? "#808A9B" : "#6B7078");
            // The system control brush is mapped to the track brush, so anything that resolves it
            // within this dictionary's scope matches the track.
            this[SystemColors.ControlBrushKey] = track;
        }

        private static Brush Brush(string color)
        {
            var brush = new SolidColorBrush((Color)ColorConverter.ConvertFromString(color));
            brush.Freeze();
            return brush;
        }
    }
}
