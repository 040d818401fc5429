// Stands in for the CAD system's boundary representation and geometry (namespace Inventor):
// bodies, faces, edges, vertices, their proxies in assemblies, curve/surface geometry and their
// evaluators. There is no geometry kernel: a body holds the faces something put into it (revolves and
// extrudes of sketch profiles, a part's file), edges are the boundaries of the faces' meshes, and
// geometry answers from the values it holds (planes, spheres, cylinders, lines, circles and arcs are
// evaluated; faces without such a surface answer from their meshes; other shapes keep their data).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Inventor
{
    public partial class SurfaceBodies : InventorCollection<SurfaceBody>
    {
        internal SurfaceBodies(IEnumerable<SurfaceBody> bodies = null)
        {
            if (bodies != null) items.AddRange(bodies);
        }

        internal override string NameOf(SurfaceBody item)
        {
            return item.Name;
        }

        internal void Add(SurfaceBody body) { AddItem(body); }
    }

    public partial class Faces : InventorCollection<Face>
    {
        internal Faces(IEnumerable<Face> faces = null)
        {
            if (faces != null) items.AddRange(faces);
        }

        internal void Add(Face face) { AddItem(face); }
    }

    public partial class Edges : InventorCollection<Edge>
    {
        internal Edges(IEnumerable<Edge> edges = null)
        {
            if (edges != null) items.AddRange(edges);
        }

        internal void Add(Edge edge) { AddItem(edge); }
    }

    public partial class Vertices : InventorCollection<Vertex>
    {
        internal Vertices(IEnumerable<Vertex> vertices = null)
        {
            if (vertices != null) items.AddRange(vertices);
        }
    }

    public partial class EdgeLoops : InventorCollection<EdgeLoop>
    {
        internal EdgeLoops(IEnumerable<EdgeLoop> loops = null)
        {
            if (loops != null) items.AddRange(loops);
        }
    }

    public partial class FaceShells : InventorCollection<FaceShell>
    {
        internal FaceShells(IEnumerable<FaceShell> shells = null)
        {
            if (shells != null) items.AddRange(shells);
        }
    }

    /// <summary>A body: the faces it was given, with their edges and vertices.</summary>
    public partial class SurfaceBody : InventorObject
    {
        internal readonly List<Face> faces = new List<Face>();

        internal SurfaceBody() { }

        internal SurfaceBody(ComponentDefinition definition, string name)
        {
            componentDefinition = definition;
            Parent = definition;
            Name = name;
        }

        private ComponentDefinition componentDefinition;

        internal override Document OwningDocument { get { return componentDefinition == null ? null : componentDefinition.Document; } }

        public virtual ComponentDefinition ComponentDefinition { get { return componentDefinition; } }

        public string Name { get; set; } = "Solid1";

        public bool Visible { get; set; } = true;

        public bool IsSolid { get { return faces.Count > 0; } }

        /// <summary>Adds a face to the body (used by the parts of the stand-in that make bodies).</summary>
        internal Face AddFace(object geometry, Point pointOnFace = null)
        {
            var face = new Face(this, geometry, pointOnFace);
            faces.Add(face);
            edgesMade = false;
            return face;
        }

        public virtual Faces Faces { get { return new Faces(faces); } }

        public virtual Edges Edges { get { return new Edges(faces.SelectMany(f => f.EdgeList).Distinct()); } }

        public virtual Vertices Vertices { get { return new Vertices(faces.SelectMany(f => f.EdgeList).SelectMany(e => new[] { e.StartVertex, e.StopVertex }).Where(v => v != null).Distinct()); } }

        /// <summary>
        /// Each body here has exactly one face shell, or none when it has no faces; in Inventor a
        /// body can hold several shells.
        /// </summary>
        public FaceShells FaceShells { get { return new FaceShells(Faces.Count == 0 ? new FaceShell[0] : new[] { new FaceShell(this) }); } }

        public Box RangeBox
        {
            get
            {
                Box box = null;
                foreach (Face f in Faces)
                {
                    Box b = f.Evaluator.RangeBox;
                    if (box == null) box = b.Copy();
                    else { box.Extend(b.MinPoint); box.Extend(b.MaxPoint); }
                }
                return box ?? new Box();
            }
        }

        /// <summary>The faces of the body a ray meets (by their triangle meshes), nearest first, with the hit points.</summary>
        public void FindUsingRay(Point RayStartPoint, UnitVector RayDirection, double Radius, out ObjectsEnumerator FoundEntities, out ObjectsEnumerator LocationPoints, bool FindFirstOnly = false)
        {
            // Radius is ignored in this stub, and hits come only from face meshes, so faces with
            // no mesh are never found; in Inventor the radius widens the search around the ray.
            RayMesh.Find(Faces.Cast<Face>(), RayStartPoint, RayDirection, FindFirstOnly, out FoundEntities, out LocationPoints);
        }

        /// <summary>The triangles of the body: those of its faces.</summary>
        public void CalculateFacets(double Tolerance, out int VertexCount, out int FacetCount, out double[] VertexCoordinates, out double[] NormalVectors, out int[] VertexIndices)
        {
            // Tolerance is ignored in this stub, which returns the same mesh whatever value is
            // passed; Inventor tessellates to the tolerance requested.
            var coords = new List<double>();
            var normals = new List<double>();
            var indices = new List<int>();
            foreach (Face f in Faces)
            {
                f.CalculateFacets(Tolerance, out int vc, out int fc, out double[] c, out double[] n, out int[] idx);
                int offset = coords.Count / 3;
                coords.AddRange(c);
                normals.AddRange(n);
                indices.AddRange(idx.Select(i => i + offset));
            }
            VertexCount = coords.Count / 3;
            FacetCount = indices.Count / 3;
            VertexCoordinates = coords.ToArray();
            NormalVectors = normals.ToArray();
            VertexIndices = indices.ToArray();
        }

        public void GetExistingFacets(double Tolerance, out int VertexCount, out int FacetCount, out double[] VertexCoordinates, out double[] NormalVectors, out int[] VertexIndices)
        {
            // In this stub this computes the same triangles as CalculateFacets for any tolerance;
            // Inventor only returns facets already cached for that tolerance.
            CalculateFacets(Tolerance, out VertexCount, out FacetCount, out VertexCoordinates, out NormalVectors, out VertexIndices);
        }

        /// <summary>The tolerances facets exist for (none are cached here).</summary>
        public void GetExistingFacetTolerances(out int ToleranceCount, out double[] ExistingTolerances)
        {
            ToleranceCount = 0;
            ExistingTolerances = new double[0];
        }
    }

    /// <summary>A body seen through an occurrence of an assembly.</summary>
    public partial class SurfaceBodyProxy : SurfaceBody
    {
        internal SurfaceBodyProxy(SurfaceBody native, ComponentOccurrence occurrence)
        {
            NativeObject = native;
            ContainingOccurrence = occurrence;
            Parent = occurrence;
            Name = native.Name;
        }

        public SurfaceBody NativeObject { get; private set; }

        public ComponentOccurrence ContainingOccurrence { get; private set; }

        internal override Document OwningDocument { get { return ContainingOccurrence.OwningDocument; } }

        public override ComponentDefinition ComponentDefinition { get { return NativeObject.ComponentDefinition; } }

        public override Faces Faces { get { return new Faces(NativeObject.faces.Select(f => (Face)ContainingOccurrence.ProxyOf(f))); } }

        public override Edges Edges { get { return new Edges(NativeObject.Edges.Cast<Edge>().Select(e => (Edge)ContainingOccurrence.ProxyOf(e))); } }
    }

    public partial class FaceShell
    {
        private readonly SurfaceBody body;

        internal FaceShell(SurfaceBody body)
        {
            this.body = body;
        }

        public Faces Faces { get { return body.Faces; } }

        public SurfaceBody Parent { get { return body; } }

        /// <summary>Inside/outside test by the body's triangles: a ray from the point crosses them an odd number of times
        /// when it is inside (by the body's range box when its faces have no triangles; no solid model here).</summary>
        public ContainmentEnum get_IsPointInside(ref double[] Point, bool InsideTestsOnly = false)
        {
            // InsideTestsOnly is ignored in this stub.
            if (body.Faces.Count == 0) return ContainmentEnum.kContainmentOutside;
            var p = new Point(Point[0], Point[1], Point[2]);
            var d = new Vector(0.5362, 0.6247, 0.5677);
            int triangles = 0, crossings = 0;
            foreach (Face f in body.Faces)
            {
                f.CalculateFacets(0, out int vc, out int fc, out double[] c, out double[] n, out int[] idx);
                for (int t = 0; t + 2 < idx.Length; t += 3, triangles++)
                    if (RayMesh.Intersect(p, d, c, idx[t] - 1, idx[t + 1] - 1, idx[t + 2] - 1) > 1e-9) crossings++;
            }
            // With no triangles the test falls back to the body's axis-aligned range box, so
            // points in a box corner outside a curved body count as inside. Inventor tests against
            // the solid model.
            if (triangles == 0) return body.RangeBox.Contains(p) ? ContainmentEnum.kInsideContainment : ContainmentEnum.kContainmentOutside;
            return crossings % 2 == 1 ? ContainmentEnum.kInsideContainment : ContainmentEnum.kContainmentOutside;
        }
    }

    /// <summary>A face: its surface (Plane, Cylinder, …), a point on it, its edges and an optional triangle mesh.</summary>
    public partial class Face : InventorObject
    {
        internal readonly List<Edge> edges = new List<Edge>();
        internal readonly SurfaceBody body;
        private object geometry;
        private readonly Point pointOnFace;
        private static int nextKey = 1;
        /// <summary>Triangles of the face, when something gave them (coordinates in cm, indices 1-based).</summary>
        internal double[] meshCoordinates = new double[0];
        internal double[] meshNormals = new double[0];
        internal int[] meshIndices = new int[0];
        private RenderStyle renderStyle;
        private StyleSourceTypeEnum renderStyleSource = StyleSourceTypeEnum.kPartRenderStyle;

        internal Face() { }

        internal Face(SurfaceBody body, object geometry, Point pointOnFace)
        {
            this.body = body;
            this.geometry = geometry;
            this.pointOnFace = pointOnFace;
            base.Parent = body;
            TransientKey = nextKey++;
        }

        internal override Document OwningDocument { get { return body == null ? null : body.OwningDocument; } }

        public virtual object Geometry { get { PartBuild.Ensure(body?.ComponentDefinition); return geometry; } }

        public virtual SurfaceTypeEnum SurfaceType
        {
            get
            {
                switch (Geometry)
                {
                    case Plane _: return SurfaceTypeEnum.kPlaneSurface;
                    case Cylinder _: return SurfaceTypeEnum.kCylinderSurface;
                    case Cone _: return SurfaceTypeEnum.kConeSurface;
                    case Sphere _: return SurfaceTypeEnum.kSphereSurface;
                    case Torus _: return SurfaceTypeEnum.kTorusSurface;
                    case BSplineSurface _: return SurfaceTypeEnum.kBSplineSurface;
                    case EllipticalCylinder _: return SurfaceTypeEnum.kEllipticalCylinderSurface;
                    case EllipticalCone _: return SurfaceTypeEnum.kEllipticalConeSurface;
                    default: return SurfaceTypeEnum.kUnknownSurface;
                }
            }
        }

        public virtual SurfaceBody SurfaceBody { get { return body; } }

        public new SurfaceBody Parent { get { return SurfaceBody; } }

        public virtual Edges Edges { get { return new Edges(EdgeList); } }

        public virtual EdgeLoops EdgeLoops { get { return new EdgeLoops(LoopsOf(Edges)); } }

        public virtual SurfaceEvaluator Evaluator { get { return new SurfaceEvaluator(this); } }

        /// <summary>Whether the body lies on the side the surface's own normal points to (at the face's largest triangle),
        /// so that the face's evaluator turns the normal to point out of the body.</summary>
        public bool IsParamReversed
        {
            get
            {
                if (this is FaceProxy proxy) return proxy.NativeObject.IsParamReversed;
                // Tolerance 0 is passed to CalculateFacets, which ignores it here, so the face's
                // stored mesh is what is used.
                CalculateFacets(0, out int vc, out int fc, out double[] c, out double[] n, out int[] idx);
                if (Geometry == null || idx.Length < 3 || SurfaceBody == null) return false;
                Point centre = null;
                double largest = 0;
                for (int t = 0; t + 2 < idx.Length; t += 3)
                {
                    Point a = new Point(c[3 * idx[t] - 3], c[3 * idx[t] - 2], c[3 * idx[t] - 1]), b = new Point(c[3 * idx[t + 1] - 3], c[3 * idx[t + 1] - 2], c[3 * idx[t + 1] - 1]), d = new Point(c[3 * idx[t + 2] - 3], c[3 * idx[t + 2] - 2], c[3 * idx[t + 2] - 1]);
                    double area = a.VectorTo(b).CrossProduct(a.VectorTo(d)).Length;
                    if (area > largest) { largest = area; centre = new Point((a.X + b.X + d.X) / 3, (a.Y + b.Y + d.Y) / 3, (a.Z + b.Z + d.Z) / 3); }
                }
                if (centre == null) return false;
                double[] p = Geo.Xyz(centre).ToArray(), normal = null;
                new SurfaceEvaluator(Geometry).GetNormalAtPoint(ref p, ref normal);
                double[] outside = { p[0] + 1e-5 * normal[0], p[1] + 1e-5 * normal[1], p[2] + 1e-5 * normal[2] };
                return SurfaceBody.FaceShells[1].get_IsPointInside(ref outside) == ContainmentEnum.kInsideContainment;
            }
        }

        public virtual Point PointOnFace
        {
            get
            {
                if (pointOnFace != null) return pointOnFace.Copy();
                return SurfaceEvaluator.RootOf(Geometry) ?? new Point();
            }
        }

        /// <summary>The feature that made the face (set by the stand-in's features; else null).</summary>
        public object CreatedByFeature { get; internal set; }

        public object _CreatedFromCurve { get; internal set; }

        public int TransientKey { get; internal set; }

        public string InternalName { get { return "Face" + TransientKey; } }

        public Point GetClosestPointTo(Point Point)
        {
            return Evaluator.ClosestPoint(Point);
        }

        /// <summary>The face's triangles (empty when it has no mesh).</summary>
        public virtual void CalculateFacets(double Tolerance, out int VertexCount, out int FacetCount, out double[] VertexCoordinates, out double[] NormalVectors, out int[] VertexIndices)
        {
            // The stored mesh is returned unchanged whatever Tolerance is passed, and a face with
            // no mesh gives empty arrays; Inventor tessellates every face to the requested
            // tolerance.
            VertexCoordinates = (double[])meshCoordinates.Clone();
            NormalVectors = (double[])meshNormals.Clone();
            VertexIndices = (int[])meshIndices.Clone();
            VertexCount = VertexCoordinates.Length / 3;
            FacetCount = VertexIndices.Length / 3;
        }

        public void GetExistingFacets(double Tolerance, out int VertexCount, out int FacetCount, out double[] VertexCoordinates, out double[] NormalVectors, out int[] VertexIndices)
        {
            CalculateFacets(Tolerance, out VertexCount, out FacetCount, out VertexCoordinates, out NormalVectors, out VertexIndices);
        }

        public void SetRenderStyle(StyleSourceTypeEnum StyleSourceType, object RenderStyle = null)
        {
            renderStyleSource = StyleSourceType;
            renderStyle = RenderStyle as RenderStyle;
        }

        public RenderStyle GetRenderStyle(out StyleSourceTypeEnum StyleSourceType)
        {
            StyleSourceType = renderStyleSource;
            return renderStyle;
        }

        /// <summary>The face in another geometry form (the same face here).</summary>
        public object get_AlternateBody(SurfaceGeometryFormEnum Form)
        {
            // In this stub the face itself is returned for every form; Inventor gives the face's
            // geometry in the requested form.
            return this;
        }

        public IndexedProperty<SurfaceGeometryFormEnum, object> AlternateBody { get { return new IndexedProperty<SurfaceGeometryFormEnum, object>(get_AlternateBody); } }

        /// <summary>A key that identifies the face: its transient key.</summary>
        public void GetReferenceKey(ref byte[] ReferenceKey, int KeyContext = 0)
        {
            // The key here is the four bytes of the transient key, which comes from a static
            // counter and so depends on the order faces were made in this run; Inventor reference
            // keys stay valid across sessions.
            ReferenceKey = BitConverter.GetBytes(TransientKey);
        }
    }

    /// <summary>A face seen through an occurrence: its geometry in assembly space.</summary>
    public partial class FaceProxy : Face
    {
        internal FaceProxy(Face native, ComponentOccurrence occurrence)
        {
            NativeObject = native;
            ContainingOccurrence = occurrence;
            // The proxy reuses the native face's transient key, so a face and its proxies give the
            // same InternalName and reference key in this stub.
            TransientKey = native.TransientKey;
            CreatedByFeature = native.CreatedByFeature;
            _CreatedFromCurve = native._CreatedFromCurve;
        }

        public Face NativeObject { get; private set; }

        public ComponentOccurrence ContainingOccurrence { get; private set; }

        internal override Document OwningDocument { get { return ContainingOccurrence.OwningDocument; } }

        public override object Geometry { get { return GeometryTransform.Transformed(NativeObject.Geometry, ContainingOccurrence.InAssembly); } }

        public override SurfaceBody SurfaceBody { get { return ContainingOccurrence.ProxyOf(NativeObject.SurfaceBody); } }

        public override Edges Edges { get { return new Edges(NativeObject.EdgeList.Select(e => (Edge)ContainingOccurrence.ProxyOf(e))); } }

        public override Point PointOnFace
        {
            get
            {
                Point p = NativeObject.PointOnFace;
                p.TransformBy(ContainingOccurrence.InAssembly);
                return p;
            }
        }

        public override void CalculateFacets(double Tolerance, out int VertexCount, out int FacetCount, out double[] VertexCoordinates, out double[] NormalVectors, out int[] VertexIndices)
        {
            NativeObject.CalculateFacets(Tolerance, out VertexCount, out FacetCount, out VertexCoordinates, out NormalVectors, out VertexIndices);
            Matrix m = ContainingOccurrence.InAssembly;
            for (int i = 0; i + 2 < VertexCoordinates.Length; i += 3)
            {
                var p = new Point(VertexCoordinates[i], VertexCoordinates[i + 1], VertexCoordinates[i + 2]);
                p.TransformBy(m);
                VertexCoordinates[i] = p.X; VertexCoordinates[i + 1] = p.Y; VertexCoordinates[i + 2] = p.Z;
            }
            for (int i = 0; i + 2 < NormalVectors.Length; i += 3)
            {
                var v = new Vector(NormalVectors[i], NormalVectors[i + 1], NormalVectors[i + 2]);
                v.TransformBy(m);
                NormalVectors[i] = v.X; NormalVectors[i + 1] = v.Y; NormalVectors[i + 2] = v.Z;
            }
        }
    }

    public partial class EdgeLoop
    {
        private readonly Edges edges;

        internal EdgeLoop(Edges edges, bool outer = true)
        {
            this.edges = edges;
            IsOuterEdgeLoop = outer;
        }

        public Edges Edges { get { return edges; } }

        public bool IsOuterEdgeLoop { get; private set; }
    }

    public partial class Edge : InventorObject
    {
        private readonly object geometry;
        internal readonly List<Face> faces = new List<Face>();

        internal Edge() { }

        internal Edge(object geometry, Vertex start, Vertex stop)
        {
            this.geometry = geometry;
            startVertex = start;
            stopVertex = stop;
        }

        private readonly Vertex startVertex, stopVertex;

        public virtual object Geometry { get { return geometry; } }

        public CurveTypeEnum GeometryType
        {
            get
            {
                switch (Geometry)
                {
                    case LineSegment _: return CurveTypeEnum.kLineSegmentCurve;
                    case Line _: return CurveTypeEnum.kLineCurve;
                    case Circle _: return CurveTypeEnum.kCircleCurve;
                    case Arc3d _: return CurveTypeEnum.kCircularArcCurve;
                    case EllipseFull _: return CurveTypeEnum.kEllipseFullCurve;
                    case EllipticalArc _: return CurveTypeEnum.kEllipticalArcCurve;
                    case BSplineCurve _: return CurveTypeEnum.kBSplineCurve;
                    case Polyline3d _: return CurveTypeEnum.kPolylineCurve;
                    default: return CurveTypeEnum.kUnknownCurve;
                }
            }
        }

        public virtual Faces Faces { get { return new Faces(faces); } }

        internal SurfaceBody body;

        public new virtual SurfaceBody Parent { get { return body; } }

        public virtual Vertex StartVertex { get { return startVertex; } }

        public virtual Vertex StopVertex { get { return stopVertex; } }

        public CurveEvaluator Evaluator { get { return new CurveEvaluator(Geometry); } }
    }

    public partial class EdgeProxy : Edge
    {
        internal EdgeProxy(Edge native, ComponentOccurrence occurrence)
        {
            NativeObject = native;
            ContainingOccurrence = occurrence;
        }

        public Edge NativeObject { get; private set; }

        public ComponentOccurrence ContainingOccurrence { get; private set; }

        public override SurfaceBody Parent { get { return NativeObject.Parent == null ? null : ContainingOccurrence.ProxyOf(NativeObject.Parent); } }

        public override object Geometry { get { return GeometryTransform.Transformed(NativeObject.Geometry, ContainingOccurrence.InAssembly); } }

        public override Faces Faces { get { return new Faces(NativeObject.faces.Select(f => (Face)ContainingOccurrence.ProxyOf(f))); } }

        public override Vertex StartVertex { get { return NativeObject.StartVertex == null ? null : ContainingOccurrence.ProxyOf(NativeObject.StartVertex); } }

        public override Vertex StopVertex { get { return NativeObject.StopVertex == null ? null : ContainingOccurrence.ProxyOf(NativeObject.StopVertex); } }
    }

    public partial class Vertex : InventorObject
    {
        private readonly Point point;
        internal readonly List<Face> faces = new List<Face>();

        internal Vertex() { }

        internal Vertex(Point point)
        {
            this.point = point;
        }

        public virtual Point Point { get { return point.Copy(); } }

        internal SurfaceBody body;

        public new virtual SurfaceBody Parent { get { return body; } }

        public virtual Faces Faces { get { return new Faces(faces); } }
    }

    public partial class VertexProxy : Vertex
    {
        internal VertexProxy(Vertex native, ComponentOccurrence occurrence)
        {
            NativeObject = native;
            ContainingOccurrence = occurrence;
        }

        public Vertex NativeObject { get; private set; }

        public ComponentOccurrence ContainingOccurrence { get; private set; }

        public override SurfaceBody Parent { get { return NativeObject.Parent == null ? null : ContainingOccurrence.ProxyOf(NativeObject.Parent); } }

        public override Point Point
        {
            get
            {
                Point p = NativeObject.Point;
                p.TransformBy(ContainingOccurrence.InAssembly);
                return p;
            }
        }

        public override Faces Faces { get { return new Faces(NativeObject.faces.Select(f => (Face)ContainingOccurrence.ProxyOf(f))); } }
    }

    public partial class ComponentOccurrence
    {
        /// <summary>One proxy object per native object, so that what is set on a proxy (attributes) stays.</summary>
        internal readonly Dictionary<object, object> proxies = new Dictionary<object, object>();

        private T Cached<T>(object native, Func<T> make) where T : class
        {
            object p;
            if (!proxies.TryGetValue(native, out p)) { p = make(); proxies[native] = p; }
            return (T)p;
        }

        internal FaceProxy ProxyOf(Face native) { return Cached(native, () => new FaceProxy(native, this)); }
        internal EdgeProxy ProxyOf(Edge native) { return Cached(native, () => new EdgeProxy(native, this)); }
        internal VertexProxy ProxyOf(Vertex native) { return Cached(native, () => new VertexProxy(native, this)); }
        internal SurfaceBodyProxy ProxyOf(SurfaceBody native) { return Cached(native, () => new SurfaceBodyProxy(native, this)); }

        /// <summary>The bodies of the occurrence's part, seen in the assembly (none for sub-assemblies).</summary>
        public SurfaceBodies SurfaceBodies
        {
            get
            {
                var bodies = new SurfaceBodies();
                if (Definition is PartComponentDefinition part)
                    foreach (SurfaceBody b in part.SurfaceBodies) bodies.Add(this.ProxyOf(b));
                return bodies;
            }
        }

        /// <summary>The proxy of a face, edge, vertex, body or occurrence of the definition, seen through this occurrence.</summary>
        public void CreateGeometryProxy(object Geometry, out object Result)
        {
            switch (Geometry)
            {
                case FaceProxy fp: Result = this.ProxyOf(fp.NativeObject); break;
                case Face f: Result = this.ProxyOf(f); break;
                case EdgeProxy ep: Result = this.ProxyOf(ep.NativeObject); break;
                case Edge e: Result = this.ProxyOf(e); break;
                case VertexProxy vp: Result = this.ProxyOf(vp.NativeObject); break;
                case Vertex v: Result = this.ProxyOf(v); break;
                case SurfaceBodyProxy bp: Result = this.ProxyOf(bp.NativeObject); break;
                case SurfaceBody b: Result = this.ProxyOf(b); break;
                case WorkPlaneProxy wpp: Result = new WorkPlaneProxy(this, wpp.NativeObject); break;
                case WorkPlane wp: Result = new WorkPlaneProxy(this, wp); break;
                default: Result = Geometry; break;
            }
        }

        /// <summary>The box of the occurrence's bodies in assembly space.</summary>
        public Box RangeBox
        {
            get
            {
                Box box = null;
                foreach (SurfaceBody b in SurfaceBodies)
                    foreach (Face f in b.Faces)
                    {
                        Box fb = f.Evaluator.RangeBox;
                        if (box == null) box = fb.Copy();
                        else { box.Extend(fb.MinPoint); box.Extend(fb.MaxPoint); }
                    }
                if (box == null)
                {
                    Vector t = Transformation.Translation;
                    box = new Box(new Point(t.X, t.Y, t.Z), new Point(t.X, t.Y, t.Z));
                }
                return box;
            }
        }

        /// <summary>A key that identifies the occurrence: its name.</summary>
        public void GetReferenceKey(ref byte[] ReferenceKey, int KeyContext = 0)
        {
            // The key is just the UTF-8 bytes of the occurrence's name, so renaming the occurrence
            // changes it; Inventor's reference keys are opaque and do not follow the name.
            ReferenceKey = System.Text.Encoding.UTF8.GetBytes(Name);
        }

        private RenderStyle renderStyle;

        public void SetRenderStyle(StyleSourceTypeEnum StyleSourceType, object RenderStyle = null)
        {
            // StyleSourceType is ignored in this stub; the reported source is derived only from
            // whether a style object was passed.
            renderStyle = RenderStyle as RenderStyle;
        }

        public RenderStyle GetRenderStyle(out StyleSourceTypeEnum StyleSourceType)
        {
            StyleSourceType = renderStyle == null ? StyleSourceTypeEnum.kPartRenderStyle : StyleSourceTypeEnum.kOverrideRenderStyle;
            return renderStyle;
        }

        /// <summary>
        /// This stub always gives false; Inventor gives true for occurrences that are elements of a
        /// pattern.
        /// </summary>
        public bool IsPatternElement { get { return false; } }
    }

    public partial class PartComponentDefinition
    {
        public override SurfaceBodies SurfaceBodies { get { PartBuild.Ensure(this); return new SurfaceBodies(bodies); } }

        /// <summary>Adds an empty body to the part (the stand-in's features fill it).</summary>
        internal SurfaceBody AddBody(string name)
        {
            var body = new SurfaceBody(this, name);
            bodies.Add(body);
            return body;
        }
    }

    public partial class ComponentDefinition
    {
        public virtual SurfaceBodies SurfaceBodies { get { return new SurfaceBodies(); } }

        public Box RangeBox
        {
            get
            {
                Box box = null;
                if (this is AssemblyComponentDefinition asm)
                    foreach (ComponentOccurrence o in asm.Occurrences)
                    {
                        Box b = o.RangeBox;
                        if (box == null) box = b.Copy();
                        else { box.Extend(b.MinPoint); box.Extend(b.MaxPoint); }
                    }
                else
                    foreach (SurfaceBody b in SurfaceBodies)
                    {
                        Box bb = b.RangeBox;
                        if (box == null) box = bb.Copy();
                        else { box.Extend(bb.MinPoint); box.Extend(bb.MaxPoint); }
                    }
                return box ?? new Box();
            }
        }
    }
}
