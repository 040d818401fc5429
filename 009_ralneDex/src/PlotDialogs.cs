/*
 * Holds a replaceable list of plot values dialog settings, which starts empty rather than null.
 */
using System.Collections.Generic;

namespace ralneDex
{
    public class PlotDialogs
    {
        List<Controls.DetectorControls.PlotValuesDialogSettings> _items = new List<Controls.DetectorControls.PlotValuesDialogSettings>();
        public List<Controls.DetectorControls.PlotValuesDialogSettings> Items
        {
            get { return _items; }
            // The given list is stored as is, null included, so later readers share that same
            // list.
            set { _items = value; }
        }
    }
}
