// Stands in for the CAD system's document properties (namespace Inventor): PropertySets,
// PropertySet, Property. Every document has four sets in this order: summary, document summary,
// design tracking and user defined (the 4th, where custom properties are added). Sets are found by
// name, display name, internal name or number. Saved with the document.
using System;
using System.Collections.Generic;

namespace Inventor
{
    public partial class PropertySets : InventorCollection<PropertySet>
    {
        internal PropertySets(_Document document)
        {
            Parent = document;
            // The internal names given to the four standard sets here are not the format
            // identifiers Inventor uses for them, so a lookup by Inventor's own internal name does
            // not match any of these sets.
            AddItem(new PropertySet(this, "Inventor Summary Information", "Summary Information", "{A0F1E0A4-0001-4C3E-9E16-5D1B0F6E0001}", new[] { 2, 3, 4, 5, 6, 8, 9, 17 },
                "Title", "Subject", "Author", "Keywords", "Comments", "Last Saved By", "Revision Number", "Thumbnail"));
            AddItem(new PropertySet(this, "Inventor Document Summary Information", "Document Summary Information", "{A0F1E0A4-0002-4C3E-9E16-5D1B0F6E0002}", new[] { 2, 14, 15 },
                "Category", "Manager", "Company"));
            AddItem(new PropertySet(this, "Design Tracking Properties", "Design Tracking Properties", "{A0F1E0A4-0003-4C3E-9E16-5D1B0F6E0003}", new[] { 4, 5, 7, 9, 10, 11, 12, 13, 17, 20, 21, 23, 28, 29, 30, 31, 32, 33, 34, 35, 36, 37, 40, 41, 42, 43, 44, 45, 46, 47,
                48, 49, 50, 51, 52, 56, 55, 57, 58, 59, 60, 61, 62, 63, 64, 65, 66, 67, 68, 69, 70, 71, 72, 73 },
                "Creation Time", "Part Number", "Project", "Cost Center", "Checked By", "Date Checked", "Engr Approved By", "Engr Date Approved",
                "User Status", "Material", "Part Property Revision Id", "Catalog Web Link", "Part Icon", "Description", "Vendor", "Document SubType",
                "Document SubType Name", "Proxy Refresh Date", "Mfg Approved By", "Mfg Date Approved", "Cost", "Standard", "Design Status",
                "Designer", "Engineer", "Authority", "Parameterized Template", "Template Row", "External Property Revision Id", "Standard Revision",
                "Manufacturer", "Standards Organization", "Language", "Defer Updates", "Size Designation", "Categories", "Stock Number", "Weld Material", "Mass", "SurfaceArea", "Volume", "Density", "Valid MassProps", "Flat Pattern Width", "Flat Pattern Length", "Flat Pattern Area", "Sheet Metal Rule", "Last Updated With", "Sheet Metal Width", "Sheet Metal Length", "Sheet Metal Area", "Material Identifier", "Appearance", "Flat Pattern Defer Update"));
            AddItem(new PropertySet(this, "Inventor User Defined Properties", "User Defined Properties", "{A0F1E0A4-0004-4C3E-9E16-5D1B0F6E0004}", new int[0]));
        }

        internal override string NameOf(PropertySet item)
        {
            return item.Name;
        }

        internal override PropertySet Lookup(object index)
        {
            if (index is string s)
                foreach (PropertySet p in items)
                    if (string.Equals(p.Name, s, StringComparison.OrdinalIgnoreCase) || string.Equals(p.DisplayName, s, StringComparison.OrdinalIgnoreCase)
                        || string.Equals(p.InternalName, s, StringComparison.OrdinalIgnoreCase))
                        return p;
            return Find(index);
        }


        public bool PropertySetExists(string PropertySetName, out object PropertySet)
        {
            foreach (PropertySet p in items)
                if (p.Name == PropertySetName || p.InternalName == PropertySetName || p.DisplayName == PropertySetName)
                {
                    PropertySet = p;
                    return true;
                }
            PropertySet = null;
            return false;
        }

        public PropertySet Add(string Name, string InternalName = "")
        {
            var set = new PropertySet(this, Name, Name, string.IsNullOrEmpty(InternalName) ? "{" + Guid.NewGuid().ToString().ToUpper() + "}" : InternalName, new int[0]);
            AddItem(set);
            return set;
        }
    }

    public partial class PropertySet : InventorCollection<Property>
    {
        internal readonly PropertySets owner;
        private int nextId = 2;

        internal PropertySet(PropertySets owner, string name, string displayName, string internalName, int[] ids, params string[] standard)
        {
            this.owner = owner;
            Parent = owner.Parent;
            Name = name;
            DisplayName = displayName;
            InternalName = internalName;
            // Each standard property starts as an empty string here, whereas in Inventor they
            // carry typed values, such as a date for Creation Time and a number for Mass.
            for (int i = 0; i < standard.Length; i++) AddItem(new Property(this, standard[i], "", ids[i]));
            if (ids.Length > 0) nextId = ids[ids.Length - 1] + 1;
        }

        public string Name { get; private set; }
        public string DisplayName { get; private set; }
        public string InternalName { get; private set; }

        internal override string NameOf(Property item)
        {
            return item.Name;
        }

        internal override Property Lookup(object index)
        {
            if (index is string s)
                foreach (Property p in items)
                    if (string.Equals(p.Name, s, StringComparison.OrdinalIgnoreCase) || string.Equals(p.DisplayName, s, StringComparison.OrdinalIgnoreCase))
                        return p;
            return Find(index);
        }


        public Property get_ItemByPropId(int PropId)
        {
            foreach (Property p in items)
                if (p.PropId == PropId) return p;
            // A missing id throws ArgumentException here, whereas Inventor's call fails with a
            // COMException.
            throw new ArgumentException("No property with id " + PropId);
        }

        public IndexedProperty<int, Property> ItemByPropId { get { return new IndexedProperty<int, Property>(get_ItemByPropId); } }

        /// <summary>Adds a custom property; a name that is taken throws.</summary>
        public Property Add(object PropValue, object Name = null, object PropId = null)
        {
            string name = Name as string ?? "";
            foreach (Property p in items)
                if (string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)) throw new ArgumentException("Property '" + name + "' exists already.");
            int id = PropId is int i ? i : nextId++;
            var prop = new Property(this, name, PropValue, id);
            AddItem(prop);
            MarkDirty();
            return prop;
        }

        internal void Remove(Property p)
        {
            RemoveItem(p);
            MarkDirty();
        }

        internal void MarkDirty()
        {
            if (owner.Parent is _Document d) d.Dirty = true;
        }
    }

    public partial class Property
    {
        private readonly PropertySet owner;
        private object value;

        internal Property(PropertySet owner, string name, object value, int propId)
        {
            this.owner = owner;
            Name = name;
            this.value = value;
            PropId = propId;
        }

        public string Name { get; private set; }
        public string DisplayName { get { return Name; } }
        public int PropId { get; private set; }
        public PropertySet Parent { get { return owner; } }
        /// <summary>
        /// Reading gives the value as text, and writing stores the text itself as the value;
        /// Inventor instead evaluates an expression that begins with = and names other properties.
        /// </summary>
        public string Expression { get { return Convert.ToString(value); } set { Value = value; } }

        public object Value
        {
            get { return value; }
            set { this.value = value; owner.MarkDirty(); }
        }

        public void Delete()
        {
            owner.Remove(this);
        }
    }
}
