// Stands in for the CAD system's client graphics (namespace Inventor): graphics collections of a
// definition, graphics nodes, line/triangle/surface/point primitives and the data sets of
// coordinates, colours, indices and normals. Kept as data (the host lists them); nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Inventor
{
    public partial class ClientGraphicsCollection : InventorCollection<ClientGraphics>
    {
        internal ClientGraphicsCollection(object owner)
        {
            Parent = owner;
        }

        internal override string NameOf(ClientGraphics item) { return item.ClientId; }

        /// <summary>Adds graphics under an id; an id that is taken throws.</summary>
        public ClientGraphics Add(string ClientId)
        {
            if (Contains(ClientId)) throw new ArgumentException("Client graphics '" + ClientId + "' exist already.");
            var g = new ClientGraphics(this, ClientId);
            AddItem(g);
            return g;
        }

        /// <summary>
        /// AddNonTransacting only calls Add here, because this stub keeps no undo transactions; in
        /// the CAD system the graphics it makes are left out of the undo transactions.
        /// </summary>
        public ClientGraphics AddNonTransacting(string ClientId) { return Add(ClientId); }

        internal void Remove(ClientGraphics g) { RemoveItem(g); }
    }

    public partial class ClientGraphics : InventorCollection<GraphicsNode>
    {
        private readonly ClientGraphicsCollection owner;

        internal ClientGraphics(ClientGraphicsCollection owner, string clientId)
        {
            this.owner = owner;
            ClientId = clientId;
            Parent = owner.Parent;
        }

        public string ClientId { get; private set; }

        public GraphicsVisibilityEnum Visible { get; set; } = GraphicsVisibilityEnum.kAllGraphicsVisible;

        public bool Selectable { get; set; }

        public GraphicsNode AddNode(int Id)
        {
            var node = new GraphicsNode(this, Id);
            AddItem(node);
            return node;
        }

        public GraphicsNode get_ItemById(int Id) { return items.FirstOrDefault(n => n.Id == Id); }

        public IndexedProperty<int, GraphicsNode> ItemById { get { return new IndexedProperty<int, GraphicsNode>(get_ItemById); } }

        internal void Remove(GraphicsNode node) { RemoveItem(node); }

        public void Delete() { owner.Remove(this); }
    }

    public partial class GraphicsNode : InventorCollection<GraphicsPrimitive>
    {
        private readonly ClientGraphics owner;

        internal GraphicsNode(ClientGraphics owner, int id)
        {
            this.owner = owner;
            Id = id;
            Parent = owner;
        }

        public int Id { get; private set; }
        public bool Visible { get; set; } = true;
        public bool Selectable { get; set; } = true;
        public Matrix Transformation { get; set; } = new Matrix();
        public RenderStyle RenderStyle { get; set; }

        private T Add<T>(T primitive) where T : GraphicsPrimitive
        {
            primitive.node = this;
            AddItem(primitive);
            return primitive;
        }

        public LineGraphics AddLineGraphics() { return Add(new LineGraphics()); }
        public LineStripGraphics AddLineStripGraphics() { return Add(new LineStripGraphics()); }
        public TriangleGraphics AddTriangleGraphics() { return Add(new TriangleGraphics()); }
        public PointGraphics AddPointGraphics() { return Add(new PointGraphics()); }
        public SurfaceGraphics AddSurfaceGraphics(SurfaceBody Body) { return Add(new SurfaceGraphics { Body = Body }); }

        internal void Remove(GraphicsPrimitive p) { RemoveItem(p); }

        public void Delete() { owner.Remove(this); }
    }

    public abstract partial class GraphicsPrimitive
    {
        internal GraphicsNode node;

        public GraphicsCoordinateSet CoordinateSet { get; set; }
        public GraphicsIndexSet CoordinateIndexSet { get; set; }
        public GraphicsColorSet ColorSet { get; set; }
        public GraphicsIndexSet ColorIndexSet { get; set; }
        public ColorBindingEnum ColorBinding { get; set; } = ColorBindingEnum.kOverallColor;
        public GraphicsNormalSet NormalSet { get; set; }
        public GraphicsIndexSet NormalIndexSet { get; set; }
        public NormalBindingEnum NormalBinding { get; set; }
        public bool BurnThrough { get; set; }
        public double LineWeight { get; set; } = 1;
        public bool Visible { get; set; } = true;
        public GraphicsNode Parent { get { return node; } }

        public void Delete() { if (node != null) node.Remove(this); }
    }

    public partial class LineGraphics : GraphicsPrimitive { }
    public partial class LineStripGraphics : GraphicsPrimitive { }
    public partial class TriangleGraphics : GraphicsPrimitive { }
    public partial class PointGraphics : GraphicsPrimitive { }

    public partial class SurfaceGraphics : GraphicsPrimitive
    {
        public SurfaceBody Body { get; internal set; }
    }

    public partial class GraphicsDataSetsCollection : InventorCollection<GraphicsDataSets>
    {
        internal GraphicsDataSetsCollection(object owner) { Parent = owner; }

        internal override string NameOf(GraphicsDataSets item) { return item.ClientId; }

        /// <summary>Adds data sets under an id; an id that is taken throws.</summary>
        public GraphicsDataSets Add(string ClientId)
        {
            if (Contains(ClientId)) throw new ArgumentException("Graphics data sets '" + ClientId + "' exist already.");
            var d = new GraphicsDataSets(this, ClientId);
            AddItem(d);
            return d;
        }

        /// <summary>
        /// AddNonTransacting only calls Add here, as this stub keeps no transactions; in the CAD
        /// system the data sets it makes are left out of the undo transactions.
        /// </summary>
        public GraphicsDataSets AddNonTransacting(string ClientId) { return Add(ClientId); }

        internal void Remove(GraphicsDataSets d) { RemoveItem(d); }
    }

    public partial class GraphicsDataSets : InventorCollection<GraphicsDataSet>
    {
        private readonly GraphicsDataSetsCollection owner;

        internal GraphicsDataSets(GraphicsDataSetsCollection owner, string clientId)
        {
            this.owner = owner;
            ClientId = clientId;
            Parent = owner.Parent;
        }

        public string ClientId { get; private set; }

        private T Add<T>(T set, int id) where T : GraphicsDataSet
        {
            if (items.Any(x => x.Id == id)) throw new ArgumentException("Data set id " + id + " is taken.");
            set.Id = id;
            set.owner = this;
            AddItem(set);
            return set;
        }

        public GraphicsCoordinateSet CreateCoordinateSet(int Id) { return Add(new GraphicsCoordinateSet(), Id); }
        public GraphicsColorSet CreateColorSet(int Id) { return Add(new GraphicsColorSet(), Id); }
        public GraphicsIndexSet CreateIndexSet(int Id) { return Add(new GraphicsIndexSet(), Id); }
        public GraphicsNormalSet CreateNormalSet(int Id) { return Add(new GraphicsNormalSet(), Id); }

        public GraphicsDataSet get_ItemById(int Id) { return items.FirstOrDefault(x => x.Id == Id); }

        public IndexedProperty<int, GraphicsDataSet> ItemById { get { return new IndexedProperty<int, GraphicsDataSet>(get_ItemById); } }

        internal void Remove(GraphicsDataSet set) { RemoveItem(set); }

        public void Delete() { owner.Remove(this); }
    }

    public abstract partial class GraphicsDataSet
    {
        internal GraphicsDataSets owner;

        public int Id { get; internal set; }

        public abstract int Count { get; }

        public void Delete() { if (owner != null) owner.Remove(this); }
    }

    /// <summary>Points (x, y, z per point, cm).</summary>
    public partial class GraphicsCoordinateSet : GraphicsDataSet
    {
        internal List<double> data = new List<double>();

        public override int Count { get { return data.Count / 3; } }

        public void PutCoordinates(ref double[] Coordinates) { data = new List<double>(Coordinates); }

        public void PutCoordinates(double[] Coordinates) { data = new List<double>(Coordinates); }

        public void GetCoordinates(ref double[] Coordinates) { Coordinates = data.ToArray(); }

        /// <summary>Sets point number Index (1-based; one past the end appends).</summary>
        public void Add(int Index, Point Point)
        {
            int i = (Index - 1) * 3;
            while (data.Count < i + 3) data.Add(0);
            data[i] = Point.X; data[i + 1] = Point.Y; data[i + 2] = Point.Z;
        }

        public Point this[int Index] { get { int i = (Index - 1) * 3; return new Point(data[i], data[i + 1], data[i + 2]); } }
    }

    /// <summary>Colours (r, g, b per colour).</summary>
    public partial class GraphicsColorSet : GraphicsDataSet
    {
        internal List<byte> data = new List<byte>();

        public override int Count { get { return data.Count / 3; } }

        public void PutColors(ref byte[] Colors) { data = new List<byte>(Colors); }

        public void PutColors(byte[] Colors) { data = new List<byte>(Colors); }

        public void PutColors(ref int[] Colors) { data = Colors.Select(c => (byte)c).ToList(); }

        public void GetColors(ref byte[] Colors) { Colors = data.ToArray(); }

        /// <summary>Sets colour number Index (1-based; one past the end appends).</summary>
        public void Add(int Index, byte Red, byte Green, byte Blue)
        {
            int i = (Index - 1) * 3;
            while (data.Count < i + 3) data.Add(0);
            data[i] = Red; data[i + 1] = Green; data[i + 2] = Blue;
        }
    }

    public partial class GraphicsIndexSet : GraphicsDataSet
    {
        internal List<int> data = new List<int>();

        public override int Count { get { return data.Count; } }

        public void PutIndices(ref int[] Indices) { data = new List<int>(Indices); }

        public void GetIndices(ref int[] Indices) { Indices = data.ToArray(); }

        public void Add(int Index, int Value)
        {
            while (data.Count < Index) data.Add(0);
            data[Index - 1] = Value;
        }
    }

    public partial class GraphicsNormalSet : GraphicsDataSet
    {
        internal List<double> data = new List<double>();

        public override int Count { get { return data.Count / 3; } }

        public void PutNormals(ref double[] Normals) { data = new List<double>(Normals); }

        public void GetNormals(ref double[] Normals) { Normals = data.ToArray(); }

        public void Add(int Index, UnitVector Normal)
        {
            int i = (Index - 1) * 3;
            while (data.Count < i + 3) data.Add(0);
            data[i] = Normal.X; data[i + 1] = Normal.Y; data[i + 2] = Normal.Z;
        }
    }

    public partial class HighlightSet : InventorCollection<object>
    {
        public Color Color { get; set; }

        public void AddItem(object Item) { items.Add(Item); }

        public void Clear() { items.Clear(); }

        /// <summary>
        /// Delete here only empties the list and leaves the set in use; in the CAD system Delete
        /// removes the highlight set and its highlighting.
        /// </summary>
        public void Delete() { items.Clear(); }
    }

    public partial class _Document
    {
        private GraphicsDataSetsCollection dataSets;

        public GraphicsDataSetsCollection GraphicsDataSetsCollection
        {
            get
            {
                if (dataSets == null) dataSets = new GraphicsDataSetsCollection(this);
                return dataSets;
            }
        }

        public HighlightSet CreateHighlightSet() { return new HighlightSet(); }
    }
}
