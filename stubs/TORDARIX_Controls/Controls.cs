// Stand-in for the WPF controls of the maker's TORDARIX_Controls library: the standard WPF
// controls with the extra brushes that 009_ralneDex/src/Wpf/LsTheme.xaml sets on them. The
// brushes are plain dependency properties; the default templates of the base controls draw
// with Background/Foreground/BorderBrush as usual.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace TORDARIX_Controls
{
    static class Brushes
    {
        internal static DependencyProperty Register<T>(string name) =>
            DependencyProperty.Register(name, typeof(Brush), typeof(T), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
    }

    public class TORDARIX_Button : Button
    {
        public static readonly DependencyProperty HoverBackgroundProperty = Brushes.Register<TORDARIX_Button>(nameof(HoverBackground));
        public static readonly DependencyProperty PressBackgroundProperty = Brushes.Register<TORDARIX_Button>(nameof(PressBackground));
        public static readonly DependencyProperty AccentColorProperty = Brushes.Register<TORDARIX_Button>(nameof(AccentColor));
        public Brush HoverBackground { get => (Brush)GetValue(HoverBackgroundProperty); set => SetValue(HoverBackgroundProperty, value); }
        public Brush PressBackground { get => (Brush)GetValue(PressBackgroundProperty); set => SetValue(PressBackgroundProperty, value); }
        public Brush AccentColor { get => (Brush)GetValue(AccentColorProperty); set => SetValue(AccentColorProperty, value); }
    }

    public class TORDARIX_TextBox : TextBox
    {
        public static readonly DependencyProperty AccentColorProperty = Brushes.Register<TORDARIX_TextBox>(nameof(AccentColor));
        public Brush AccentColor { get => (Brush)GetValue(AccentColorProperty); set => SetValue(AccentColorProperty, value); }
    }

    public class TORDARIX_CheckBox : CheckBox
    {
        public static readonly DependencyProperty BoxBrushProperty = Brushes.Register<TORDARIX_CheckBox>(nameof(BoxBrush));
        public static readonly DependencyProperty AccentColorProperty = Brushes.Register<TORDARIX_CheckBox>(nameof(AccentColor));
        public Brush BoxBrush { get => (Brush)GetValue(BoxBrushProperty); set => SetValue(BoxBrushProperty, value); }
        public Brush AccentColor { get => (Brush)GetValue(AccentColorProperty); set => SetValue(AccentColorProperty, value); }
    }

    public class TORDARIX_RadioButton : RadioButton
    {
        public static readonly DependencyProperty BoxBrushProperty = Brushes.Register<TORDARIX_RadioButton>(nameof(BoxBrush));
        public static readonly DependencyProperty AccentColorProperty = Brushes.Register<TORDARIX_RadioButton>(nameof(AccentColor));
        public Brush BoxBrush { get => (Brush)GetValue(BoxBrushProperty); set => SetValue(BoxBrushProperty, value); }
        public Brush AccentColor { get => (Brush)GetValue(AccentColorProperty); set => SetValue(AccentColorProperty, value); }
    }

    public class TORDARIX_Slider : Slider
    {
        public static readonly DependencyProperty AccentColorProperty = Brushes.Register<TORDARIX_Slider>(nameof(AccentColor));
        public Brush AccentColor { get => (Brush)GetValue(AccentColorProperty); set => SetValue(AccentColorProperty, value); }
    }

    public class TORDARIX_NumericUpDown : TextBox
    {
        public static readonly DependencyProperty AccentColorProperty = Brushes.Register<TORDARIX_NumericUpDown>(nameof(AccentColor));
        public Brush AccentColor { get => (Brush)GetValue(AccentColorProperty); set => SetValue(AccentColorProperty, value); }
    }

    public class TORDARIX_ComboBox : ComboBox
    {
        public static readonly DependencyProperty HoverBackgroundProperty = Brushes.Register<TORDARIX_ComboBox>(nameof(HoverBackground));
        public static readonly DependencyProperty SelectionBrushProperty = Brushes.Register<TORDARIX_ComboBox>(nameof(SelectionBrush));
        public Brush HoverBackground { get => (Brush)GetValue(HoverBackgroundProperty); set => SetValue(HoverBackgroundProperty, value); }
        public Brush SelectionBrush { get => (Brush)GetValue(SelectionBrushProperty); set => SetValue(SelectionBrushProperty, value); }
    }

    public class TORDARIX_ListView : ListView
    {
        public static readonly DependencyProperty HeaderBackgroundProperty = Brushes.Register<TORDARIX_ListView>(nameof(HeaderBackground));
        public static readonly DependencyProperty HeaderForegroundProperty = Brushes.Register<TORDARIX_ListView>(nameof(HeaderForeground));
        public static readonly DependencyProperty LineColorProperty = Brushes.Register<TORDARIX_ListView>(nameof(LineColor));
        public static readonly DependencyProperty SelectionBrushProperty = Brushes.Register<TORDARIX_ListView>(nameof(SelectionBrush));
        public static readonly DependencyProperty SelectionInactiveBrushProperty = Brushes.Register<TORDARIX_ListView>(nameof(SelectionInactiveBrush));
        public Brush HeaderBackground { get => (Brush)GetValue(HeaderBackgroundProperty); set => SetValue(HeaderBackgroundProperty, value); }
        public Brush HeaderForeground { get => (Brush)GetValue(HeaderForegroundProperty); set => SetValue(HeaderForegroundProperty, value); }
        public Brush LineColor { get => (Brush)GetValue(LineColorProperty); set => SetValue(LineColorProperty, value); }
        public Brush SelectionBrush { get => (Brush)GetValue(SelectionBrushProperty); set => SetValue(SelectionBrushProperty, value); }
        public Brush SelectionInactiveBrush { get => (Brush)GetValue(SelectionInactiveBrushProperty); set => SetValue(SelectionInactiveBrushProperty, value); }
    }

    public class TORDARIX_ContextMenu : ContextMenu
    {
        public static readonly DependencyProperty HighlightBackgroundProperty = Brushes.Register<TORDARIX_ContextMenu>(nameof(HighlightBackground));
        public static readonly DependencyProperty HighlightForegroundProperty = Brushes.Register<TORDARIX_ContextMenu>(nameof(HighlightForeground));
        public Brush HighlightBackground { get => (Brush)GetValue(HighlightBackgroundProperty); set => SetValue(HighlightBackgroundProperty, value); }
        public Brush HighlightForeground { get => (Brush)GetValue(HighlightForegroundProperty); set => SetValue(HighlightForegroundProperty, value); }
    }
}
