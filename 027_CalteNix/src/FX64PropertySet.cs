/*
 * Holds one named property set in serializable form: its name, display name, numeric ID and a list
 * of FX64Property items. The two list helpers both match items by Name. One removes the first
 * match. The other appends only when no item has that name, so the list stays free of duplicate
 * names as long as callers add through it.
 */
using System;
using System.Collections.Generic;

namespace CalteNix
{
    [Serializable]
    public class FX64PropertySet
    {
        private string _setName = "";
        private string _setDisplayName = "";
        private int _setID = 0;
        private List<FX64Property> _properties = new List<FX64Property>();

        public FX64PropertySet()
        {
        }

        public FX64PropertySet(string setName, string setDisplayName, int setID)
        {
            _setName = setName;
            _setDisplayName = setDisplayName;
            _setID = setID;
            _properties = new List<FX64Property>();
        }

        public string SetName
        {
            get
            {
                return _setName;
            }
            set
            {
                _setName = value;
            }
        }

        public int SetID
        {
            get
            {
                return _setID;
            }
            set
            {
                _setID = value;
            }
        }

        public string SetDisplayName
        {
            get
            {
                return _setDisplayName;
            }
            set
            {
                _setDisplayName = value;
            }
        }

        /// <summary>
        /// The setter replaces the whole list, and Properties.Add bypasses the name check, so names
        /// stay unique only for items added through addUniqueProperty.
        /// </summary>
        public List<FX64Property> Properties
        {
            get
            {
                return _properties;
            }
            set
            {
                _properties = value;
            }
        }

        /// <summary>
        /// Removes only the first item whose Name equals argName under an ordinal, case-sensitive
        /// comparison, and reports whether one was found.
        /// </summary>
        public bool removeItemByName(string argName)
        {
            foreach (var xItem in _properties)
            {
                if (xItem.Name.Equals(argName))
                {
                    // Returning right after Remove stops the foreach from advancing over the
                    // changed list, which would throw InvalidOperationException.
                    _properties.Remove(xItem);
                    return true;
                }
            }
            return false;
        }

        public bool addUniqueProperty(FX64Property newProperty)
        {
            foreach (var item in _properties)
            {
                // On a duplicate name the existing item stays unchanged and nothing from
                // newProperty is merged.
                if (item.Name.Equals(newProperty.Name))
                {
                    return false;
                }
            }
            _properties.Add(newProperty);
            return true;
        }
    }
}
