// Stands in for the CAD system's COM object model (namespace Inventor): the plumbing shared by
// the stand-in's objects. Parameterised COM properties (Item[...], Cell[...], NameIsUsed[...]) are
// reachable both as indexed properties and as get_X/set_X methods, as the suite calls them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Inventor
{
    /// <summary>A parameterised property read and written through an indexer.</summary>
    public sealed class IndexedProperty<TKey, TValue>
    {
        private readonly Func<TKey, TValue> getter;
        private readonly Action<TKey, TValue> setter;

        public IndexedProperty(Func<TKey, TValue> getter, Action<TKey, TValue> setter = null)
        {
            this.getter = getter;
            this.setter = setter;
        }

        public TValue this[TKey key]
        {
            get { return getter(key); }
            set
            {
                if (setter == null) throw new InvalidOperationException("read-only property");
                setter(key, value);
            }
        }
    }

    /// <summary>A parameterised property with two indices (matrix cells).</summary>
    public sealed class IndexedProperty<TKey1, TKey2, TValue>
    {
        private readonly Func<TKey1, TKey2, TValue> getter;
        private readonly Action<TKey1, TKey2, TValue> setter;

        public IndexedProperty(Func<TKey1, TKey2, TValue> getter, Action<TKey1, TKey2, TValue> setter = null)
        {
            this.getter = getter;
            this.setter = setter;
        }

        public TValue this[TKey1 a, TKey2 b]
        {
            get { return getter(a, b); }
            set
            {
                if (setter == null) throw new InvalidOperationException("read-only property");
                setter(a, b, value);
            }
        }
    }

    /// <summary>
    /// Base of the stand-in's collections: 1-based, indexed by number or by name (Item), enumerable.
    /// Objects added are kept in order.
    /// </summary>
    public abstract partial class InventorCollection<T> : IEnumerable where T : class
    {
        internal readonly List<T> items = new List<T>();

        public int Count { get { return items.Count; } }

        public object Parent { get; internal set; }

        public Application Application { get { return Application.Current; } }

        /// <summary>The name an item is found by, when Item is given a string.</summary>
        internal virtual string NameOf(T item)
        {
            return null;
        }

        internal T Find(object index)
        {
            if (index is string name)
            {
                foreach (T item in items)
                    if (string.Equals(NameOf(item), name, StringComparison.OrdinalIgnoreCase)) return item;
                throw new ArgumentException("No item named '" + name + "'.");
            }
            int i = Convert.ToInt32(index);
            if (i < 1 || i > items.Count) throw new ArgumentException("Index " + i + " is out of range 1.." + items.Count + ".");
            return items[i - 1];
        }

        internal bool Contains(string name)
        {
            foreach (T item in items)
                if (string.Equals(NameOf(item), name, StringComparison.OrdinalIgnoreCase)) return true;
            return false;
        }

        /// <summary>What Item answers (by default: by number, or by name).</summary>
        internal virtual T Lookup(object index)
        {
            return Find(index);
        }

        [IndexerName("ItemOf")]
        public T this[object Index] { get { return Lookup(Index); } }

        public T get_Item(object Index)
        {
            return Lookup(Index);
        }

        public IndexedProperty<object, T> Item { get { return new IndexedProperty<object, T>(Lookup); } }

        internal void AddItem(T item)
        {
            items.Add(item);
        }

        internal void RemoveItem(T item)
        {
            items.Remove(item);
        }

        public IEnumerator GetEnumerator()
        {
            return new List<T>(items).GetEnumerator();
        }
    }

    /// <summary>Base of the stand-in's objects: application, parent, type and attribute sets.</summary>
    public abstract partial class InventorObject
    {
        private AttributeSets attributeSets;

        public Application Application { get { return Application.Current; } }

        public virtual object Parent { get; internal set; }

        public virtual ObjectTypeEnum Type { get { return default(ObjectTypeEnum); } }

        public AttributeSets AttributeSets
        {
            get
            {
                if (attributeSets == null) attributeSets = new AttributeSets(this);
                return attributeSets;
            }
        }

        internal bool HasAttributeSets { get { return attributeSets != null && attributeSets.Count > 0; } }

        /// <summary>The document this object belongs to, where known.</summary>
        internal virtual Document OwningDocument { get { return null; } }

        internal static Document DocumentOf(object owner)
        {
            if (owner is Document d) return d;
            if (owner is InventorObject o) return o.OwningDocument;
            return null;
        }
    }
}
