/*
 * View model for one node of the optical browser tree, exposing node data to WPF binding through
 * PropertyChanged. Text, Info, IsDimmed and ToolTip read straight from Node, so Update announces
 * all four after Node is replaced. Icon and MarkerBrush notify on every set. IsExpanded,
 * IsSelected, Hits and IsHit notify only when their value changes, and Marker never notifies.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Media;

namespace ralneDex.Browser.Views
{
    public sealed class OpticalNodeViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        internal OpticalNode Node { get; set; }
        internal OpticalNodeViewModel Parent { get; set; }

        public string Text { get { return Node.Text; } }
        public string Info { get { return Node.Info; } }
        public bool IsDimmed { get { return Node.IsDimmed; } }
        public string ToolTip
        {
            // Info follows the text after two spaces, and an empty Info leaves the text alone.
            get { return string.IsNullOrEmpty(Node.Info) ? Node.Text : Node.Text + "  " + Node.Info; }
        }

        public ImageSource Icon { get { return _icon; } internal set { _icon = value; Changed("Icon"); } }
        /// <summary>
        /// No change notification, so a binding only sees the marker set before it reads it.
        /// </summary>
        public Geometry Marker { get; internal set; }
        public Brush MarkerBrush { get { return _markerBrush; } internal set { _markerBrush = value; Changed("MarkerBrush"); } }

        internal void Update(OpticalNode node)
        {
            Node = node;
            foreach (string property in new[] { "Text", "Info", "IsDimmed", "ToolTip" })
                Changed(property);
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set { if (_isExpanded != value) { _isExpanded = value; Changed("IsExpanded"); } }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { if (_isSelected != value) { _isSelected = value; Changed("IsSelected"); } }
        }

        public ObservableCollection<OpticalNodeViewModel> Children { get; } =
            new ObservableCollection<OpticalNodeViewModel>();

        public string Hits
        {
            get { return _hits; }
            internal set { if (_hits != value) { _hits = value; Changed("Hits"); } }
        }

        public bool IsHit
        {
            get { return _isHit; }
            internal set { if (_isHit != value) { _isHit = value; Changed("IsHit"); } }
        }

        private bool _isExpanded;
        private bool _isSelected;
        /// <summary>
        /// An empty string rather than null.
        /// </summary>
        private string _hits = "";
        private bool _isHit;
        private ImageSource _icon;
        private Brush _markerBrush;

        private void Changed(string property)
        {
            // The handler is checked for null because no binding may be attached.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(property));
        }
    }
}
