// Stands in for the CAD system's attributes (namespace Inventor): AttributeSets on any object,
// AttributeSet, Attribute and the document's AttributeManager (search by set/attribute name with
// '*' wildcards and an optional value). Attributes are saved with the document.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Inventor
{
    public partial class AttributeSets : InventorCollection<AttributeSet>
    {
        /// <summary>Every attribute-set collection made in this process, for the AttributeManager.</summary>
        internal static readonly List<WeakReference> all = new List<WeakReference>();

        internal AttributeSets(object owner)
        {
            Parent = owner;
            lock (all) all.Add(new WeakReference(this));
        }

        internal override string NameOf(AttributeSet item)
        {
            return item.Name;
        }

        public bool get_NameIsUsed(string AttributeSetName)
        {
            return Contains(AttributeSetName);
        }

        public IndexedProperty<string, bool> NameIsUsed { get { return new IndexedProperty<string, bool>(get_NameIsUsed); } }

        /// <summary>Adds a set; a name that is taken throws.</summary>
        public AttributeSet Add(string AttributeSetName, bool CopyWithOwner = false)
        {
            if (Contains(AttributeSetName)) throw new ArgumentException("Attribute set '" + AttributeSetName + "' exists already.");
            var set = new AttributeSet(this, AttributeSetName) { CopyWithOwner = CopyWithOwner };
            AddItem(set);
            MarkDirty();
            return set;
        }

        internal void MarkDirty()
        {
            Document doc = InventorObject.DocumentOf(Parent);
            if (doc != null) doc.Dirty = true;
        }

        internal void Remove(AttributeSet set)
        {
            RemoveItem(set);
            MarkDirty();
        }
    }

    public partial class AttributeSet : InventorCollection<Attribute>
    {
        internal readonly AttributeSets owner;

        internal AttributeSet(AttributeSets owner, string name)
        {
            this.owner = owner;
            Name = name;
            Parent = owner.Parent;
        }

        public string Name { get; set; }

        public bool CopyWithOwner { get; set; }

        public AttributeSets ParentAttributeSets { get { return owner; } }

        internal override string NameOf(Attribute item)
        {
            return item.Name;
        }

        public bool get_NameIsUsed(string AttributeName)
        {
            return Contains(AttributeName);
        }

        public IndexedProperty<string, bool> NameIsUsed { get { return new IndexedProperty<string, bool>(get_NameIsUsed); } }

        /// <summary>Adds an attribute; a name that is taken throws.</summary>
        public Attribute Add(string AttributeName, ValueTypeEnum ValueType, object Value)
        {
            if (Contains(AttributeName)) throw new ArgumentException("Attribute '" + AttributeName + "' exists already.");
            var a = new Attribute(this, AttributeName, ValueType, Value);
            AddItem(a);
            owner.MarkDirty();
            return a;
        }

        internal void Remove(Attribute a)
        {
            RemoveItem(a);
            owner.MarkDirty();
        }

        public void Delete()
        {
            owner.Remove(this);
        }
    }

    public partial class Attribute
    {
        private readonly AttributeSet owner;
        private object value;

        internal Attribute(AttributeSet owner, string name, ValueTypeEnum valueType, object value)
        {
            this.owner = owner;
            Name = name;
            ValueType = valueType;
            this.value = value;
        }

        public string Name { get; set; }

        public ValueTypeEnum ValueType { get; private set; }

        public object Value
        {
            get { return value; }
            set { this.value = value; owner.owner.MarkDirty(); }
        }

        public AttributeSet Parent { get { return owner; } }

        public Application Application { get { return Application.Current; } }

        public void Delete()
        {
            owner.Remove(this);
        }
    }

    /// <summary>Finds the objects of a document that carry given attributes.</summary>
    public partial class AttributeManager
    {
        private readonly Document document;

        internal AttributeManager(Document document)
        {
            this.document = document;
        }

        private static bool Matches(string pattern, string name)
        {
            if (string.IsNullOrEmpty(pattern) || pattern == "*") return true;
            if (!pattern.Contains("*") && !pattern.Contains("?")) return string.Equals(pattern, name, StringComparison.OrdinalIgnoreCase);
            string rx = "^" + Regex.Escape(pattern).Replace("\\*", ".*").Replace("\\?", ".") + "$";
            return Regex.IsMatch(name ?? "", rx, RegexOptions.IgnoreCase);
        }

        private static bool ValueMatches(object wanted, object value)
        {
            if (wanted == null || wanted == Type.Missing || wanted is System.Reflection.Missing) return true;
            if (wanted is string w && (w.Contains("*") || w.Contains("?"))) return Matches(w, Convert.ToString(value));
            return Equals(wanted, value) || string.Equals(Convert.ToString(wanted), Convert.ToString(value));
        }

        private IEnumerable<AttributeSets> SetsOfDocument()
        {
            var result = new List<AttributeSets>();
            lock (AttributeSets.all)
            {
                AttributeSets.all.RemoveAll(w => !w.IsAlive);
                foreach (WeakReference w in AttributeSets.all)
                {
                    var sets = w.Target as AttributeSets;
                    if (sets == null || sets.Count == 0) continue;
                    Document owner = InventorObject.DocumentOf(sets.Parent);
                    // Sets whose owner has no document pass this test, so they turn up in every
                    // document's search; Inventor searches only the objects of the given document.
                    if (owner == null || owner == document) result.Add(sets);
                }
            }
            return result;
        }

        private IEnumerable<KeyValuePair<AttributeSet, Attribute>> Find(string setName, string attributeName, object value)
        {
            foreach (AttributeSets sets in SetsOfDocument())
                foreach (AttributeSet set in sets.items)
                {
                    if (!Matches(setName, set.Name)) continue;
                    if (string.IsNullOrEmpty(attributeName) && (value == null || value == Type.Missing || value is System.Reflection.Missing))
                    {
                        yield return new KeyValuePair<AttributeSet, Attribute>(set, null);
                        continue;
                    }
                    foreach (Attribute a in set.items)
                        if (Matches(attributeName, a.Name) && ValueMatches(value, a.Value))
                            yield return new KeyValuePair<AttributeSet, Attribute>(set, a);
                }
        }

        public ObjectCollection FindObjects(object AttributeSetName = null, object AttributeName = null, object AttributeValue = null)
        {
            var result = new ObjectCollection();
            foreach (var hit in Find(AttributeSetName as string, AttributeName as string, AttributeValue))
                result.AddUnique(hit.Key.owner.Parent);
            return result;
        }

        public AttributeSetsEnumerator FindAttributeSets(object AttributeSetName = null, object AttributeName = null, object AttributeValue = null)
        {
            var result = new AttributeSetsEnumerator();
            foreach (var hit in Find(AttributeSetName as string, AttributeName as string, AttributeValue))
                if (!result.items.Contains(hit.Key)) result.items.Add(hit.Key);
            return result;
        }

        public AttributesEnumerator FindAttributes(object AttributeSetName = null, object AttributeName = null, object AttributeValue = null)
        {
            var result = new AttributesEnumerator();
            foreach (var hit in Find(AttributeSetName as string, AttributeName as string, AttributeValue))
                if (hit.Value != null) result.items.Add(hit.Value);
            return result;
        }
    }

    public partial class AttributeSetsEnumerator : InventorCollection<AttributeSet> { }

    public partial class AttributesEnumerator : InventorCollection<Attribute> { }
}
