/*
 * Wraps a list of LocationSettings entries behind one property that can be read or replaced.
 */
namespace ralneDex.Controls
{
    using ralneDex.Controls;
    using System.Collections.Generic;
    public class LocationSettingsList
    {
        private List<LocationSettings> _items = new List<LocationSettings>();

        public List<LocationSettings> Items
        {
            get => _items;
            // The setter stores the given list reference itself, with no null check, so Items can
            // become null.
            set => _items = value;
        }
    }
}
