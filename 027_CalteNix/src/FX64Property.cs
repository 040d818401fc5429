/*
 * Holds one named property as plain serializable data: an internal name, a display name, an
 * integer ID and a string value, each read and written through a property with no checks.
 */
using System;


namespace CalteNix
{
    [Serializable()]
    public class FX64Property
    {
        /// <summary>
        /// Strings start empty rather than null, so a new instance returns empty text until a
        /// setter stores something else, null included.
        /// </summary>
        private string _name = "";
        private string _displayName = "";
        private string _value = "";
        private int _propertyID = 0;
        public FX64Property()
        { }
        /// <summary>
        /// Sets everything except Value, which stays empty until assigned.
        /// </summary>
        public FX64Property(string propName, string propDisplayName, int propID)
        {
            _name = propName;
            _displayName = propDisplayName;
            _propertyID = propID;
        }

        public string Name
        { 
            get 
            { 
                return _name; 
            }
            set 
            { 
                _name = value; 
            }
        }
        public string DisplayName 
        { 
            get 
            { 
                return _displayName; 
            }
            set 
            {
                _displayName = value;
            }
        }
        public int PropertyID
        { 
            get 
            { 
                return _propertyID; 
            }
            set 
            { 
                _propertyID = value; 
            }
        }
        public string Value
        {
            get 
            { 
                return _value; 
            }
            set 
            { 
                _value = value; 
            }
        }
    }
}
