using System;

namespace ralneDex.FX64_InventorTypeWrapper
{
    /// <summary>
    /// Lets a plain name stand wherever an FX64_IInventorReference is expected.
    /// </summary>
    [Serializable()]
    /// <summary>
    /// String Item class for the DirectedGraph
    /// </summary>
    public class FX64_String : FX64_IInventorReference
    {
        /// <summary>
        /// Name of the item
        /// </summary>
        private string _itemName = "";

        /// <summary>
        /// Item name property
        /// </summary>
        public string ItemName
        {
            get
            {
                return _itemName;
            }
            set
            {
                _itemName = value;
            }
        }

        /// <summary>
        /// Default Constructor
        /// </summary>
        public FX64_String() { }

        /// <summary>
        /// Initialized constructor for the string item
        /// </summary>
        /// <param name="argItemName">Starting item name</param>
        public FX64_String(string argItemName)
        {
            this.ItemName = argItemName;
        }
        public object InventorObject
        {
            // Returns the name itself, not an Inventor object, so no document lookup takes place.
            get { return _itemName; }
        }
    }
}
