/*
 * Copies the iProperties of an Inventor drawing into serializable FX64PropertySet objects and can
 * extend the fourth set with property definitions from a template document. The constructor copies
 * each set and property in Inventor's enumeration order. addPropertiesFromTemplate works by
 * position, pairing local index 3 with the template's 1-based set 4.
 */
using System;
using System.Xml.Serialization;

namespace CalteNix
{
    #region Inventor iProperty Handling

    [Serializable]
    public class PropertyConfig
    {
        private System.Collections.Generic.List<FX64PropertySet> _propertySets = new System.Collections.Generic.List<FX64PropertySet>();

        public PropertyConfig()
        {
        }

        public PropertyConfig(Inventor.DrawingDocument InventorFile)
        {
            _propertySets.Clear();
            FX64PropertySet NewPropertySet = null;
            FX64Property NewProperty = null;
            // Set IDs are positional, counting from 1 in enumeration order, so the third set read
            // gets ID 3 whatever its name.
            int PropertyCounter = 1;

            foreach (Inventor.PropertySet iPropSet in InventorFile.PropertySets)
            {
                NewPropertySet = new FX64PropertySet(iPropSet.Name, iPropSet.DisplayName, PropertyCounter);
                foreach (Inventor.Property iProp in iPropSet)
                {
                    NewProperty = new FX64Property(iProp.Name, iProp.DisplayName, iProp.PropId);
                    // A null value leaves NewProperty.Value as constructed; any other value is
                    // stored through ToString.
                    if (iProp.Value != null) NewProperty.Value = iProp.Value.ToString();
                    NewPropertySet.Properties.Add(NewProperty);
                }
                _propertySets.Add(NewPropertySet);
                PropertyCounter++;
            }
        }

        public System.Collections.Generic.List<FX64PropertySet> PropertySets
        {
            get
            {
                return _propertySets;
            }
            set
            {
                _propertySets = value;
            }
        }

        public void addPropertiesFromTemplate(Inventor.Document templateFile)
        {
            FX64Property NewProperty = null;
            // Needs at least three sets beforehand. With exactly three, a fourth is appended from
            // the template with ID 4 at index 3. With fewer, index 3 is still out of range and the
            // next line throws ArgumentOutOfRangeException.
            if (_propertySets.Count < 4)
            {
                _propertySets.Add(new FX64PropertySet(templateFile.PropertySets[4].Name, templateFile.PropertySets[4].DisplayName, 4));
            }
            FX64PropertySet PropertySet4 = _propertySets[3];

            // Template properties are added by name without values, and names already in the set
            // are skipped by addUniqueProperty.
            foreach (Inventor.Property iProp in templateFile.PropertySets[4])
            {
                NewProperty = new FX64Property(iProp.Name, iProp.DisplayName, iProp.PropId);
                PropertySet4.addUniqueProperty(NewProperty);
            }
        }
    }

    #endregion
}
