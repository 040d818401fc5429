/*
 * Holds animation settings with their defaults: a 1280 by 720 main frame, an empty list of extra
 * views, screenshot deletion and serial detector names on, and rewind off. Each property only
 * reads or writes its backing field, without checks.
 */
using System;
using System.Collections.Generic;

namespace ralneDex
{
    /// <summary>
    /// Marked serializable so the whole field set, defaults included, can be stored and restored as
    /// one object.
    /// </summary>
    [Serializable]
    public class FX64_Animation_BaseSettings
    {
        private bool _deleteScreenshots = true;
        public bool SerialSimDetectorNames
        {
            get { return _serialSimDetectorNames; }
            set { _serialSimDetectorNames = value; }
        }


        private int _mainFrameWidth = 1280;
        private int _mainFrameHeight = 720;
        /// <summary>
        /// Starts empty; the setter keeps whatever list it gets, including null or one with
        /// duplicates.
        /// </summary>
        private List<eAdditionalViews> _selectedViews = new List<eAdditionalViews>();
        public List<eAdditionalViews> SelectedViews
        {
            get { return _selectedViews; }
            set { _selectedViews = value; }
        }

        private bool _serialSimDetectorNames = true;

        /// <summary>
        /// Ten view directions: six face-on views and four isometric corners.
        /// </summary>
        public enum eAdditionalViews
        {
            Top, Bottom, Front, Back, Right, Left, IsoTopLeft, IsoTopRight, IsoBottomLeft, IsoBottomRight
        }

        public int MainFrameWidth
        {
            get { return _mainFrameWidth; }
            set { _mainFrameWidth = value; }
        }

        public int MainFrameHeight
        {
            get { return _mainFrameHeight; }
            set { _mainFrameHeight = value; }
        }

        public bool DeleteScreenshots
        {
            get { return _deleteScreenshots; }
            set { _deleteScreenshots = value; }
        }

        /// <summary>
        /// With no initializer, rewind starts as false.
        /// </summary>
        private bool _rewind;
        public bool Rewind
        {
            get
            {
                return _rewind;
            }

            set
            {
                _rewind = value;
            }
        }
    }
}
