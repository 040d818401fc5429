/*
 * Stores animation output settings as a serializable set of plain get/set properties over private
 * fields, each with a default: rewind off, screenshot deletion on, a 1280 by 720 main frame, no
 * extra views and serial detector naming on. Setters store values without checks.
 */
using System;
using System.Collections.Generic;


namespace ralneDex
{
	[Serializable]
	public class FX64_Animation_BaseSettings
	{
		public enum eAdditionalViews { Top, Bottom, Front, Back, Right, Left, IsoTopLeft, IsoTopRight, IsoBottomLeft, IsoBottomRight }

		private bool _rewind = false;
		public bool Rewind {
			get { return _rewind; }
			set { _rewind = value; }
		}
		private bool _deleteScreenshots = true;
		public bool DeleteScreenshots {
			get { return _deleteScreenshots; }
			set { _deleteScreenshots = value; }
		}
		private int _mainFrameWidth = 1280;
		public int MainFrameWidth {
			get { return _mainFrameWidth; }
			set { _mainFrameWidth = value; }
		}
		private int _mainFrameHeight = 720;
		public int MainFrameHeight {
			get { return _mainFrameHeight; }
			set { _mainFrameHeight = value; }
		}
		/// <summary>
		/// Starts as an empty list, not null; the setter assigns the given list directly, so the
		/// caller's list is shared rather than copied.
		/// </summary>
		private System.Collections.Generic.List<eAdditionalViews> _selectedViews = new List<eAdditionalViews>();
		public System.Collections.Generic.List<eAdditionalViews> SelectedViews {
			get { return _selectedViews; }
			set { _selectedViews = value; }
		}
		private bool _serialSimDetectorNames = true;
		public bool SerialSimDetectorNames {
			get { return _serialSimDetectorNames; }
			set { _serialSimDetectorNames = value; }
		}
	}
}
