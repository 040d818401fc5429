/*
 * Holds the saved state of a plot-values dialog: its caption, window position and size, point
 * size, radio-button choice, zoom flag, auto or override limits for the minimum and maximum, and a
 * colour gradient. Every property only reads or writes its backing field, with no checks, events
 * or derived values. Anything shown here comes from the defaults the fields start with or from
 * whatever a caller last assigned.
 */
using System.Drawing;

namespace ralneDex.Controls.DetectorControls
{
    public class PlotValuesDialogSettings
    {
        #region variables

        private int _columnIndex = 0;
        /// <summary>
        /// ActiveScale starts as null, but DetectorBackgroundColor starts as an empty array, so
        /// code reading ActiveScale has to handle null.
        /// </summary>
        private byte[] _activeScale = null;
        private byte[] _detectorBackgroundColor = new byte[]{};

        private bool bShowMinMaxDimensions = false;
        private string _caption = "";
        /// <summary>
        /// The window starts at (100, 100) with a size of 0 by 0, and nothing here replaces a zero
        /// size with a usable one.
        /// </summary>
        private Point _location = new Point(100, 100);
        private Size _size = new Size(0, 0);
        private int _checkedRadioButtonIndex = 0;
        private int _selectedPointSize = 3;
        private bool _zoomToExtents = false;
        private bool _useAutoMaxValue = true;
        private bool _useAutoMinValue = true;
        /// <summary>
        /// The override limits are kept as raw text, and nothing here parses them or checks them
        /// against the UseAuto flags.
        /// </summary>
        private string _overrideMinValue = "";
        private string _overrideMaxValue = "";
        /// <summary>
        /// Each settings object creates its own gradient, so two instances never share one unless a
        /// caller assigns the same object to both.
        /// </summary>
        private PlotValueGradient _colorSettings = new PlotValueGradient();
        #endregion

        #region accessors

        /// <summary>
        /// The getter hands out the stored array itself, so changing its elements changes these
        /// settings.
        /// </summary>
        public byte[] ActiveScale
        {
            get {return _activeScale;}
            set {_activeScale = value;}
        }

        public int ColumnIndex
        {
            get {return _columnIndex;}
            set {_columnIndex = value;}
        }

        public byte[] DetectorBackgroundColor
        {
            get {return _detectorBackgroundColor;}
            set {_detectorBackgroundColor = value;}
        }

        public bool BShowMinMaxDimensions
        {
            get {return bShowMinMaxDimensions;}
            set {bShowMinMaxDimensions = value;}
        }

        public string Caption
        {
            get {return _caption;}
            set {_caption = value;}
        }

        public Point Location
        {
            get {return _location;}
            set {_location = value;}
        }

        public Size Size
        {
            get {return _size;}
            set {_size = value;}
        }

        public int CheckedRadioButtonIndex
        {
            get {return _checkedRadioButtonIndex;}
            set {_checkedRadioButtonIndex = value;}
        }

        public int SelectedPointSize
        {
            get {return _selectedPointSize;}
            set {_selectedPointSize = value;}
        }

        public bool ZoomToExtents
        {
            get {return _zoomToExtents;}
            set {_zoomToExtents = value;}
        }

        public bool UseAutoMaxValue
        {
            get {return _useAutoMaxValue;}
            set {_useAutoMaxValue = value;}
        }

        public bool UseAutoMinValue
        {
            get {return _useAutoMinValue;}
            set {_useAutoMinValue = value;}
        }
		
        public string OverrideMinValue
        {
            get {return _overrideMinValue;}
            set {_overrideMinValue = value;}
        }
		
        public string OverrideMaxValue
        {
            get {return _overrideMaxValue;}
            set {_overrideMaxValue = value;}
        }

        public PlotValueGradient ColorSettings
        {
            get {return _colorSettings;}
            set {_colorSettings = value;}
        }
        #endregion
    }
}
