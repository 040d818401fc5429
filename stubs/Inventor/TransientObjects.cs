// Stands in for the CAD system's transient objects (namespace Inventor): NameValueMap,
// ObjectCollection, ObjectsEnumerator, Color, DataMedium, TranslationContext and their factory.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Inventor
{
    /// <summary>An ordered list of name/value pairs (1-based; looked up by name or number).</summary>
    public partial class NameValueMap : IEnumerable
    {
        private readonly List<KeyValuePair<string, object>> pairs = new List<KeyValuePair<string, object>>();

        public int Count { get { return pairs.Count; } }

        public ObjectTypeEnum Type { get { return default(ObjectTypeEnum); } }

        private int IndexOf(object index)
        {
            if (index is string name)
            {
                for (int i = 0; i < pairs.Count; i++)
                    if (string.Equals(pairs[i].Key, name, StringComparison.OrdinalIgnoreCase)) return i;
                return -1;
            }
            int n = Convert.ToInt32(index) - 1;
            return n >= 0 && n < pairs.Count ? n : -1;
        }

        public void Add(string Name, object Value)
        {
            pairs.Add(new KeyValuePair<string, object>(Name, Value));
        }

        public void Insert(string Name, object Value, int TargetIndex, bool InsertBefore = true)
        {
            int i = Math.Max(0, Math.Min(pairs.Count, InsertBefore ? TargetIndex - 1 : TargetIndex));
            pairs.Insert(i, new KeyValuePair<string, object>(Name, Value));
        }

        public void Remove(object Index)
        {
            int i = IndexOf(Index);
            if (i >= 0) pairs.RemoveAt(i);
        }

        public void Clear() { pairs.Clear(); }

        public string get_Name(int Index)
        {
            int i = IndexOf(Index);
            if (i < 0) throw new ArgumentException("Index out of range");
            return pairs[i].Key;
        }

        public object get_Value(object Index)
        {
            int i = IndexOf(Index);
            if (i < 0) throw new ArgumentException("No value " + Index);
            return pairs[i].Value;
        }

        public void set_Value(object Index, object Value)
        {
            int i = IndexOf(Index);
            if (i >= 0) pairs[i] = new KeyValuePair<string, object>(pairs[i].Key, Value);
            else if (Index is string name) pairs.Add(new KeyValuePair<string, object>(name, Value));
            else throw new ArgumentException("Index out of range");
        }

        [System.Runtime.CompilerServices.IndexerName("ValueAt")]
        public object this[object Index]
        {
            get { return get_Value(Index); }
            set { set_Value(Index, value); }
        }

        public object get_Item(object Index) { return get_Value(Index); }

        public void set_Item(object Index, object Value) { set_Value(Index, Value); }

        public IndexedProperty<int, string> Name { get { return new IndexedProperty<int, string>(get_Name); } }

        public IndexedProperty<object, object> Value { get { return new IndexedProperty<object, object>(get_Value, set_Value); } }

        public IndexedProperty<object, object> Item { get { return new IndexedProperty<object, object>(get_Value, set_Value); } }

        public IEnumerator GetEnumerator()
        {
            foreach (var p in pairs) yield return p.Value;
        }
    }

    /// <summary>A list of any objects (1-based).</summary>
    public partial class ObjectCollection : InventorCollection<object>
    {
        public void Add(object Object) { AddItem(Object); }

        public void AddUnique(object Object)
        {
            if (!items.Contains(Object)) AddItem(Object);
        }

        public void Remove(object Index)
        {
            if (Index is int || Index is short || Index is long) items.RemoveAt(Convert.ToInt32(Index) - 1);
            else items.Remove(Index);
        }

        public void RemoveByObject(object Object) { items.Remove(Object); }

        public void Clear() { items.Clear(); }
    }

    /// <summary>A read-only list of objects handed out by the stand-in.</summary>
    public partial class ObjectsEnumerator : InventorCollection<object>
    {
        public ObjectsEnumerator() { }

        internal ObjectsEnumerator(IEnumerable objects)
        {
            foreach (object o in objects) items.Add(o);
        }
    }

    public partial class Color
    {
        public Color(byte red = 0, byte green = 0, byte blue = 0, double opacity = 1) { Red = red; Green = green; Blue = blue; Opacity = opacity; }

        public byte Red { get; set; }
        public byte Green { get; set; }
        public byte Blue { get; set; }
        public double Opacity { get; set; }
        public ColorSourceTypeEnum ColorSourceType { get; set; }

        public void SetColor(byte Red, byte Green, byte Blue)
        {
            this.Red = Red; this.Green = Green; this.Blue = Blue;
        }

        public void GetColor(out byte Red, out byte Green, out byte Blue)
        {
            Red = this.Red; Green = this.Green; Blue = this.Blue;
        }
    }

    /// <summary>Where a translator reads or writes: a file name.</summary>
    public partial class DataMedium
    {
        public string FileName { get; set; } = "";
        public MediumTypeEnum MediumType { get; set; } = MediumTypeEnum.kFileNameMedium;
    }

    public partial class TranslationContext
    {
        public IOMechanismEnum Type { get; set; } = IOMechanismEnum.kFileBrowseIOMechanism;
        public bool OpenIntoExisting { get; set; }
    }

    public partial class TransientObjects
    {
        public NameValueMap CreateNameValueMap() { return new NameValueMap(); }

        public ObjectCollection CreateObjectCollection(object Collection = null)
        {
            var c = new ObjectCollection();
            if (Collection is IEnumerable e && !(Collection is string))
                foreach (object o in e) c.Add(o);
            return c;
        }

        public EdgeCollection CreateEdgeCollection(object Collection = null)
        {
            var c = new EdgeCollection();
            if (Collection is System.Collections.IEnumerable e) foreach (object o in e) c.Add(o);
            return c;
        }

        public ObjectCollection CreateFaceCollection(object Collection = null) { return CreateObjectCollection(Collection); }

        public Color CreateColor(byte Red, byte Green, byte Blue, double Opacity = 1) { return new Color(Red, Green, Blue, Opacity); }

        public DataMedium CreateDataMedium() { return new DataMedium(); }

        public TranslationContext CreateTranslationContext() { return new TranslationContext(); }
    }
}
