/*
 * Plain property bag for the plot-values dialog: each property reads and writes its own backing
 * field with no checks. Its defaults are location (100, 100), a zero size, point size 3, automatic
 * minimum and maximum both on, empty override strings and a fresh gradient object.
 */
using ralneDex.Controls.DetectorControls;
using System.Drawing;

namespace ralneDex.Controls.DetectorControls;

public class PlotValuesDialogSettings
{
    /// <summary>
    /// Starts as an empty array, unlike ActiveScale, which starts as null.
    /// </summary>
    private byte[] _detectorBackgroundColor = new byte[] { };
 
    public byte[] DetectorBackgroundColor { get => _detectorBackgroundColor; set => _detectorBackgroundColor = value; }

    private int _columnIndex;
    public int ColumnIndex { get => _columnIndex; set => _columnIndex = value; }

    private byte[] _activeScale;
    public byte[] ActiveScale { get => _activeScale; set => _activeScale = value; }

    private bool bShowMinMaxDimensions;
    public bool BShowMinMaxDimensions { get => bShowMinMaxDimensions; set => bShowMinMaxDimensions = value; }

    private string _caption = "";
    public string Caption { get => _caption; set => _caption = value; }

    private Point _location= new Point(100, 100);
    public Point Location { get => _location; set => _location = value; }

    private Size _size = new Size(0, 0);
    public Size Size { get => _size; set => _size = value; }

    private int _checkedRadioButtonIndex;
    public int CheckedRadioButtonIndex { get => _checkedRadioButtonIndex; set => _checkedRadioButtonIndex = value; }

    private int _selectedPointSize = 3;
    public int SelectedPointSize { get => _selectedPointSize; set => _selectedPointSize = value; }

    private bool _zoomToExtents;
    public bool ZoomToExtents { get => _zoomToExtents; set => _zoomToExtents = value; }

    private bool _useAutoMaxValue = true;
    public bool UseAutoMaxValue { get => _useAutoMaxValue; set => _useAutoMaxValue = value; }

    private bool _useAutoMinValue = true;
    public bool UseAutoMinValue { get => _useAutoMinValue; set => _useAutoMinValue = value; }

    /// <summary>
    /// Stored as text rather than numbers. Nothing here parses or checks them.
    /// </summary>
    private string _overrideMinValue = "";
    public string OverrideMinValue { get => _overrideMinValue; set => _overrideMinValue = value; }

    private string _overrideMaxValue = "";
    public string OverrideMaxValue { get => _overrideMaxValue; set => _overrideMaxValue = value; }

    private PlotValueGradient _colorSettings = new PlotValueGradient();
    public PlotValueGradient ColorSettings { get => _colorSettings; set => _colorSettings = value; }
}
