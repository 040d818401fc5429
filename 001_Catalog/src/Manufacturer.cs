using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Catalog
{
    /// <summary>
    /// This class holds data about a glass manufacturer.
    /// It is present with a name due to sometimes different manufacturers are using the same glass-data (like Windowtint and Pyrosil).
    /// The class also holds a list of glasses.
    /// </summary>
    public class Manufacturer
    {
        private string _name = "";
        private List<Glass> _glasses = new List<Glass>();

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

        /// <summary>
        /// These attributes make XmlSerializer write a Glasses element with one Glass element per
        /// item.
        /// </summary>
        [XmlArray("Glasses"), XmlArrayItem("Glass", typeof(Glass))]
        public List<Glass> Glasses
        {
            get
            {
                return _glasses;
            }
            set
            {
                _glasses = value;
            }
        }

        /// <summary>
        /// The method is default-constructor
        /// </summary>
        public Manufacturer()
        {
        }

        /// <summary>
        /// The method is constructor and takes a string as name.
        /// </summary>
        public Manufacturer(string Name)
        {
            this.Name = Name;
        }

        /// <summary>
        /// The method determines if a glass of an given name is in the list.
        /// </summary>
        public bool Contains(string Name)
        {
            // This relies on GetGlass returning null for a missing name. A name held by several
            // glasses still counts as contained.
            Glass MyGlass = GetGlass(Name);
            return MyGlass != null;
        }

        /// <summary>
        /// The method gets a list of all glasses containing a given colour filter-factor.
        /// </summary>
        public List<Glass> GetGlasses(ChemicalSymbolEnum ChemicalSymbol)
        {
            // A new list is built on each call, so adding to or removing from the result leaves
            // Glasses unchanged. It keeps catalogue order and is empty when nothing matches.
            List<Glass> MyGlasses = new List<Glass>();

            foreach (Glass MyGlass in this.Glasses)
            {
                if (MyGlass.ChemicalSymbol == ChemicalSymbol)
                    MyGlasses.Add(MyGlass);
            }
            return MyGlasses;
        }

        /// <summary>
        /// The method gets a list of all glasses of a given type.
        /// </summary>
        public List<Glass> GetGlasses(GlassTypeEnum GlassType)
        {
            // As with the colour lookup, the result is a fresh list in catalogue order, empty when
            // no glass has the type.
            List<Glass> MyGlasses = new List<Glass>();
            foreach (Glass MyGlass in this.Glasses)
            {
                if (MyGlass.Type == GlassType)
                    MyGlasses.Add(MyGlass);
            }
            return MyGlasses;
        }

        /// <summary>
        /// The method determines if a glass of an givenname is in the list and if so returns this glass.
        /// </summary>
        public Glass GetGlass(string Name)
        {
            // Find returns the first glass whose name equals the given one exactly, with a
            // case-sensitive ordinal comparison, or null when none matches.
            return this.Glasses.Find(delegate(Glass MyItem) { return MyItem.Name.Equals(Name); });
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }

        public void OnDeserialization(object s)
        {
        }
 
        public override string ToString()
        {
            return this.Name;
        }
    }
}
