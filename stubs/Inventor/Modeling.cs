// Stands in for the CAD system's modelling objects (namespace Inventor): sketches with points,
// lines, arcs, circles, splines and images; profiles; features (revolve, extrude, sweep, loft,
// fillet, client, base, decal); work planes/axes/points; assembly constraints and patterns.
// Plain objects that keep what they are given. A revolve or an extrude of a sketch profile makes the
// faces of a body (planes, cylinders, cones, spheres from lines and arcs, with a triangle mesh) so
// that the suite's geometry queries have something to answer from; a loft makes the body between its
// sections (Loft); other features make no solid.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Inventor
{
    // ---------- work features ----------

    public partial class WorkPlane : InventorObject
    {
        internal WorkPlane(ComponentDefinition definition, string name, Point origin, Vector xAxis, Vector yAxis)
        {
            Parent = definition;
            Name = name;
            Origin = origin;
            XAxis = xAxis;
            YAxis = yAxis;
        }

        internal Point Origin;
        internal Vector XAxis, YAxis;

        public string Name { get; set; }
        public bool Visible { get; set; } = true;
        public bool Grounded { get; set; }
        public bool IsCoordinateSystemElement { get; internal set; }

        public Plane Plane
        {
            get
            {
                Vector n = XAxis.CrossProduct(YAxis);
                return new Plane(Origin.Copy(), n.AsUnitVector());
            }
        }

        public object Geometry { get { return Plane; } }

        internal override Document OwningDocument { get { return (Parent as ComponentDefinition)?.Document; } }

        /// <summary>
        /// RetainDependents is ignored in this stub, which only drops the plane from its
        /// definition's list; in Inventor the flag decides whether objects that depend on the work
        /// plane are kept.
        /// </summary>
        public void Delete(bool RetainDependents = false) { ((ComponentDefinition)Parent).workPlanes.Remove(this); }
    }

    public partial class WorkAxis : InventorObject
    {
        internal WorkAxis(ComponentDefinition definition, string name, Point root, UnitVector direction)
        {
            Parent = definition;
            Name = name;
            Line = new Line(root, direction);
        }

        public string Name { get; set; }
        public bool Visible { get; set; } = true;
        public bool Grounded { get; set; }
        public bool IsCoordinateSystemElement { get; internal set; }
        public Line Line { get; private set; }
        public object Geometry { get { return Line; } }

        /// <summary>The shown extent of the axis.</summary>
        public void SetSize(Point StartPoint, Point EndPoint)
        {
            Line = new Line(StartPoint.Copy(), StartPoint.VectorTo(EndPoint).AsUnitVector());
        }

        public void Delete(bool RetainDependents = false) { ((ComponentDefinition)Parent).workAxes.Remove(this); }
    }

    public partial class WorkPoint : InventorObject
    {
        internal WorkPoint(ComponentDefinition definition, string name, Point point)
        {
            Parent = definition;
            Name = name;
            Point = point;
        }

        public string Name { get; set; }
        public bool Visible { get; set; } = true;
        public bool Grounded { get; set; }
        public bool IsCoordinateSystemElement { get; internal set; }
        public Point Point { get; private set; }
        public object Geometry { get { return Point; } }

        public void Delete(bool RetainDependents = false) { ((ComponentDefinition)Parent).workPoints.Remove(this); }
    }

    public partial class WorkPlanes : InventorCollection<WorkPlane>
    {
        private readonly ComponentDefinition definition;

        internal WorkPlanes(ComponentDefinition definition)
        {
            this.definition = definition;
            Parent = definition;
            items.AddRange(definition.workPlanes);
        }

        internal override string NameOf(WorkPlane item) { return item.Name; }

        private WorkPlane Add(WorkPlane plane)
        {
            plane.Name = "Work Plane" + (definition.workPlanes.Count - 2);
            definition.workPlanes.Add(plane);
            AddItem(plane);
            definition.Document.Dirty = true;
            return plane;
        }

        public WorkPlane AddByPlaneAndOffset(object Plane, object Offset, bool Construction = false)
        {
            var basePlane = Plane as WorkPlane;
            double offset = Offset is string expr ? ExpressionEvaluator.Evaluate(expr, "cm", definition.Parameters) : Convert.ToDouble(Offset, CultureInfo.InvariantCulture);
            Vector n = basePlane.XAxis.CrossProduct(basePlane.YAxis);
            n.Normalize();
            return Add(new WorkPlane(definition, "", Geo.Add(basePlane.Origin, n, offset), basePlane.XAxis.Copy(), basePlane.YAxis.Copy()));
        }

        public WorkPlane AddByNormalToCurve(object Curve, object Point, bool Construction = false)
        {
            Point p = (Point as SketchPoint3D)?.Geometry ?? (Point as Point) ?? new Point();
            var eval = new CurveEvaluator(Curve is SketchEntity3D se ? se.Geometry3d : Curve);
            double[] pts = Geo.Xyz(p), g = null, dev = null, prm = null, dirs = null, k = null;
            SolutionNatureEnum[] nat = null;
            eval.GetParamAtPoint(ref pts, ref g, ref dev, ref prm, ref nat);
            eval.GetCurvature(ref prm, ref dirs, ref k);
            var n = new Vector(dirs[0], dirs[1], dirs[2]);
            Geo.Basis(n, out Vector u, out Vector v);
            return Add(new WorkPlane(definition, "", p.Copy(), u, v));
        }

        public WorkPlane AddFixed(Point Origin, UnitVector XAxis, UnitVector YAxis, bool Construction = false)
        {
            return Add(new WorkPlane(definition, "", Origin.Copy(), XAxis.AsVector(), YAxis.AsVector()));
        }
    }

    public partial class WorkAxes : InventorCollection<WorkAxis>
    {
        private readonly ComponentDefinition definition;

        internal WorkAxes(ComponentDefinition definition)
        {
            this.definition = definition;
            Parent = definition;
            items.AddRange(definition.workAxes);
        }

        internal override string NameOf(WorkAxis item) { return item.Name; }

        public WorkAxis AddFixed(Point Point, UnitVector Axis, bool Construction = false)
        {
            var axis = new WorkAxis(definition, "Work Axis" + (definition.workAxes.Count - 2), Point.Copy(), Axis.Copy());
            definition.workAxes.Add(axis);
            AddItem(axis);
            definition.Document.Dirty = true;
            return axis;
        }
    }

    public partial class WorkPoints : InventorCollection<WorkPoint>
    {
        private readonly ComponentDefinition definition;

        internal WorkPoints(ComponentDefinition definition)
        {
            this.definition = definition;
            Parent = definition;
            items.AddRange(definition.workPoints);
        }

        internal override string NameOf(WorkPoint item) { return item.Name; }

        public WorkPoint AddFixed(Point Point, bool Construction = false)
        {
            var wp = new WorkPoint(definition, "Work Point" + definition.workPoints.Count, Point.Copy());
            definition.workPoints.Add(wp);
            AddItem(wp);
            definition.Document.Dirty = true;
            return wp;
        }
    }

    public partial class WorkSurfaces : InventorCollection<object> { }

    // ---------- sketches ----------

    public partial class SketchEntity : InventorObject
    {
        internal PlanarSketch sketch;

        public bool Construction { get; set; }

        public bool Reference { get; set; }

        public void Delete()
        {
            if (sketch != null) sketch.entities.Remove(this);
        }
    }

    public partial class SketchPoint : SketchEntity
    {
        internal Point2d geometry;

        internal SketchPoint(PlanarSketch sketch, Point2d point)
        {
            this.sketch = sketch;
            Parent = sketch;
            geometry = point.Copy();
        }

        public Point2d Geometry { get { return geometry.Copy(); } }

        public Point Geometry3d { get { return sketch.SketchToModelSpace(geometry); } }

        public bool HoleCenter { get; set; }

        public void MoveTo(Point2d Point) { geometry = Point.Copy(); }
    }

    public partial class SketchLine : SketchEntity
    {
        internal SketchLine() { }

        internal SketchLine(PlanarSketch sketch, SketchPoint start, SketchPoint end)
        {
            this.sketch = sketch;
            Parent = sketch;
            StartSketchPoint = start;
            EndSketchPoint = end;
        }

        public SketchPoint StartSketchPoint { get; private set; }
        public SketchPoint EndSketchPoint { get; private set; }
        public LineSegment2d Geometry { get { return new LineSegment2d(StartSketchPoint.Geometry, EndSketchPoint.Geometry); } }
        public LineSegment Geometry3d { get { return new LineSegment(StartSketchPoint.Geometry3d, EndSketchPoint.Geometry3d); } }
        public double Length { get { return StartSketchPoint.Geometry.DistanceTo(EndSketchPoint.Geometry); } }
    }

    /// <summary>A sketch line seen through an occurrence.</summary>
    public partial class SketchLineProxy : SketchLine
    {
        internal SketchLineProxy(SketchLine native, ComponentOccurrence occurrence)
        {
            NativeObject = native;
            ContainingOccurrence = occurrence;
            Parent = occurrence;
        }

        public SketchLine NativeObject { get; private set; }
        public ComponentOccurrence ContainingOccurrence { get; private set; }
    }

    public partial class SketchArc : SketchEntity
    {
        internal SketchArc(PlanarSketch sketch, SketchPoint center, SketchPoint start, SketchPoint end, bool counterClockwise)
        {
            this.sketch = sketch;
            Parent = sketch;
            CenterSketchPoint = center;
            StartSketchPoint = start;
            EndSketchPoint = end;
            CounterClockwise = counterClockwise;
        }

        public SketchPoint CenterSketchPoint { get; private set; }
        public SketchPoint StartSketchPoint { get; private set; }
        public SketchPoint EndSketchPoint { get; private set; }
        internal bool CounterClockwise;

        public double Radius { get { return CenterSketchPoint.Geometry.DistanceTo(StartSketchPoint.Geometry); } }

        public Arc2d Geometry
        {
            get
            {
                Point2d c = CenterSketchPoint.Geometry, s = StartSketchPoint.Geometry, e = EndSketchPoint.Geometry;
                double a0 = Math.Atan2(s.Y - c.Y, s.X - c.X), a1 = Math.Atan2(e.Y - c.Y, e.X - c.X);
                double sweep = a1 - a0;
                if (CounterClockwise) { while (sweep <= 0) sweep += 2 * Math.PI; }
                else { while (sweep >= 0) sweep -= 2 * Math.PI; }
                return new Arc2d(c, Radius, a0, sweep);
            }
        }
    }

    public partial class SketchCircle : SketchEntity
    {
        internal SketchCircle(PlanarSketch sketch, SketchPoint center, double radius)
        {
            this.sketch = sketch;
            Parent = sketch;
            CenterSketchPoint = center;
            Radius = radius;
        }

        public SketchPoint CenterSketchPoint { get; private set; }
        public double Radius { get; set; }
        public Circle2d Geometry { get { return new Circle2d(CenterSketchPoint.Geometry, Radius); } }
    }

    public partial class SketchSpline : SketchEntity
    {
        internal readonly List<SketchPoint> fitPoints = new List<SketchPoint>();

        internal SketchSpline(PlanarSketch sketch, IEnumerable<SketchPoint> points)
        {
            this.sketch = sketch;
            Parent = sketch;
            fitPoints.AddRange(points);
        }

        public SplineFitMethodEnum FitMethod { get; set; }

        /// <summary>The spline as a B-spline through its fit points (poles = fit points).</summary>
        public BSplineCurve2d Geometry
        {
            // Unlike Inventor, whose fitted spline has poles that are computed so that the curve
            // passes through the fit points, this stub hands back the fit points themselves as the
            // poles, and the FitMethod setting has no effect on the result.
            get { return new BSplineCurve2d { Poles = fitPoints.SelectMany(p => new[] { p.Geometry.X, p.Geometry.Y }).ToArray() }; }
        }

        public BSplineCurve Geometry3d
        {
            get { return new BSplineCurve { Poles = fitPoints.SelectMany(p => Geo.Xyz(p.Geometry3d)).ToArray() }; }
        }

        public ObjectsEnumerator FitPoints { get { return new ObjectsEnumerator(fitPoints); } }
    }

    /// <summary>A file an OLE reference points at.</summary>
    public partial class FileDescriptor
    {
        internal FileDescriptor(string fullFileName) { FullFileName = fullFileName; }

        public string FullFileName { get; private set; }

        public void ReplaceReference(string FullFileName) { this.FullFileName = FullFileName; }
    }

    public partial class ReferencedOLEFileDescriptor : DocumentDescriptor
    {
        internal ReferencedOLEFileDescriptor(string fullFileName) : base(fullFileName)
        {
            fileDescriptor = new FileDescriptor(fullFileName);
        }

        private readonly FileDescriptor fileDescriptor;

        public new FileDescriptor FileDescriptor { get { return fileDescriptor; } }
        public new string FullFileName { get { return fileDescriptor.FullFileName; } }
        public new string DisplayName { get { return System.IO.Path.GetFileName(FullFileName); } }
    }

    public partial class SketchImage : SketchEntity
    {
        internal SketchImage(PlanarSketch sketch, string name, string file, Point2d position)
        {
            this.sketch = sketch;
            Parent = sketch;
            Name = name;
            ReferencedFileDescriptor = new ReferencedOLEFileDescriptor(file);
            Position = position;
        }

        public string Name { get; set; }
        public ReferencedOLEFileDescriptor ReferencedFileDescriptor { get; private set; }
        private Point2d position;
        private double width = 1, height = 1;
        /// <summary>X, Y, width and height as the part file gives them: expressions of the part's parameters (cm), which the image follows.</summary>
        internal string[] expressions;
        private double Follow(int i, double value) { return expressions == null ? value : ExpressionEvaluator.Evaluate(expressions[i], "cm", (sketch.Parent as PartComponentDefinition)?.Parameters); }
        public Point2d Position { get { return expressions == null ? position : new Point2d(Follow(0, 0), Follow(1, 0)); } set { position = value; } }
        public double Width { get { return Follow(2, width); } set { width = value; } }
        public double Height { get { return Follow(3, height); } set { height = value; } }

        /// <summary>The image's outline: four sketch lines of its rectangle.</summary>
        public ObjectsEnumerator BoundaryGeometry
        {
            get
            {
                var corners = new[] { Position, new Point2d(Position.X + Width, Position.Y), new Point2d(Position.X + Width, Position.Y + Height), new Point2d(Position.X, Position.Y + Height) };
                var pts = corners.Select(c => new SketchPoint(sketch, c)).ToArray();
                return new ObjectsEnumerator(Enumerable.Range(0, 4).Select(i => (object)new SketchLine(sketch, pts[i], pts[(i + 1) % 4])));
            }
        }
    }

    public abstract partial class SketchEntityList<T> : InventorCollection<T> where T : SketchEntity
    {
        internal readonly PlanarSketch sketch;

        internal SketchEntityList(PlanarSketch sketch)
        {
            this.sketch = sketch;
            Parent = sketch;
            items.AddRange(sketch.entities.OfType<T>());
        }

        internal T Keep(T entity)
        {
            sketch.entities.Add(entity);
            AddItem(entity);
            sketch.MarkDirty();
            return entity;
        }

        internal SketchPoint PointOf(object point)
        {
            if (point is SketchPoint sp) return sp;
            if (point is Point2d p) return new SketchPoints(sketch).Add(p, false);
            if (point is Point p3) return new SketchPoints(sketch).Add(sketch.ModelToSketchSpace(p3), false);
            throw new ArgumentException("Not a point: " + point);
        }
    }

    public partial class SketchPoints : SketchEntityList<SketchPoint>
    {
        internal SketchPoints(PlanarSketch sketch) : base(sketch) { }

        public SketchPoint Add(Point2d Point, bool HoleCenter = false)
        {
            return Keep(new SketchPoint(sketch, Point) { HoleCenter = HoleCenter });
        }
    }

    public partial class SketchLines : SketchEntityList<SketchLine>
    {
        internal SketchLines(PlanarSketch sketch) : base(sketch) { }

        public SketchLine AddByTwoPoints(object StartPoint, object EndPoint)
        {
            return Keep(new SketchLine(sketch, PointOf(StartPoint), PointOf(EndPoint)));
        }

        /// <summary>A rectangle of four lines from two opposite corners.</summary>
        public SketchEntitiesEnumerator AddAsTwoPointRectangle(object PointOne, object PointTwo)
        {
            SketchPoint a = PointOf(PointOne), c = PointOf(PointTwo);
            SketchPoint b = PointOf(new Point2d(c.Geometry.X, a.Geometry.Y)), d = PointOf(new Point2d(a.Geometry.X, c.Geometry.Y));
            var lines = new object[] { AddByTwoPoints(a, b), AddByTwoPoints(b, c), AddByTwoPoints(c, d), AddByTwoPoints(d, a) };
            return new SketchEntitiesEnumerator(lines);
        }
    }

    public partial class SketchEntitiesEnumerator : InventorCollection<object>
    {
        internal SketchEntitiesEnumerator(IEnumerable<object> entities) { items.AddRange(entities); }
    }

    public partial class SketchArcs : SketchEntityList<SketchArc>
    {
        internal SketchArcs(PlanarSketch sketch) : base(sketch) { }

        public SketchArc AddByCenterStartEndPoint(object CenterPoint, object StartPoint, object EndPoint, bool CounterClockwise = true)
        {
            return Keep(new SketchArc(sketch, PointOf(CenterPoint), PointOf(StartPoint), PointOf(EndPoint), CounterClockwise));
        }

        /// <summary>The arc through three points.</summary>
        public SketchArc AddByThreePoints(object StartPoint, object PointOnArc, object EndPoint)
        {
            SketchPoint s = PointOf(StartPoint), m = PointOf(PointOnArc), e = PointOf(EndPoint);
            Point2d a = s.Geometry, b = m.Geometry, c = e.Geometry;
            double d = 2 * (a.X * (b.Y - c.Y) + b.X * (c.Y - a.Y) + c.X * (a.Y - b.Y));
            if (Math.Abs(d) < 1e-15) throw new ArgumentException("The three points lie on a line.");
            double ux = ((a.X * a.X + a.Y * a.Y) * (b.Y - c.Y) + (b.X * b.X + b.Y * b.Y) * (c.Y - a.Y) + (c.X * c.X + c.Y * c.Y) * (a.Y - b.Y)) / d;
            double uy = ((a.X * a.X + a.Y * a.Y) * (c.X - b.X) + (b.X * b.X + b.Y * b.Y) * (a.X - c.X) + (c.X * c.X + c.Y * c.Y) * (b.X - a.X)) / d;
            bool ccw = (b.X - a.X) * (c.Y - a.Y) - (b.Y - a.Y) * (c.X - a.X) < 0;
            return Keep(new SketchArc(sketch, PointOf(new Point2d(ux, uy)), s, e, !ccw ? true : false));
        }
    }

    public partial class SketchCircles : SketchEntityList<SketchCircle>
    {
        internal SketchCircles(PlanarSketch sketch) : base(sketch) { }

        public SketchCircle AddByCenterRadius(object CenterPoint, double Radius)
        {
            return Keep(new SketchCircle(sketch, PointOf(CenterPoint), Radius));
        }
    }

    public partial class SketchSplines : SketchEntityList<SketchSpline>
    {
        internal SketchSplines(PlanarSketch sketch) : base(sketch) { }

        public SketchSpline Add(ObjectCollection FitPoints, SplineFitMethodEnum FitMethod = SplineFitMethodEnum.kSweetSplineFit)
        {
            return Keep(new SketchSpline(sketch, FitPoints.Cast<object>().Select(PointOf)) { FitMethod = FitMethod });
        }
    }

    public partial class SketchImages : SketchEntityList<SketchImage>
    {
        internal SketchImages(PlanarSketch sketch) : base(sketch) { }

        internal override string NameOf(SketchImage item) { return item.Name; }

        public SketchImage Add(string FullFileName, Point2d Position, bool LinkToFile = false)
        {
            // LinkToFile is ignored here; in Inventor it chooses between linking the image file
            // and embedding it in the part.
            return Keep(new SketchImage(sketch, "Image" + (Count + 1), FullFileName, Position.Copy()));
        }
    }

    public partial class GeometricConstraints
    {
        /// <summary>
        /// This stub creates no constraint object and constrains nothing. It returns the entity
        /// itself, whereas Inventor returns a new ground constraint that fixes the entity in place.
        /// </summary>
        public object AddGround(SketchEntity Entity) { return Entity; }

        /// <summary>
        /// The second entity is ignored here and the first one is returned as it is; in Inventor a
        /// coincident constraint object is created and the two entities are made to meet.
        /// </summary>
        public object AddCoincident(SketchEntity EntityOne, SketchEntity EntityTwo) { return EntityOne; }
    }

    public partial class DimensionConstraint
    {
        public Parameter Parameter { get; internal set; }
        public bool Driven { get; set; }
        /// <summary>
        /// Deleting a dimension does nothing in this stub; in Inventor the dimension constraint is
        /// removed from the sketch.
        /// </summary>
        public void Delete() { }
    }

    public partial class DimensionConstraints
    {
        internal PlanarSketch sketch;

        /// <summary>A diameter dimension: a model parameter holding the circle's diameter.</summary>
        public DimensionConstraint AddDiameter(SketchEntity Entity, Point2d TextPoint, bool Driven = false)
        {
            double d = Entity is SketchCircle c ? 2 * c.Radius : Entity is SketchArc a ? 2 * a.Radius : 0;
            var def = sketch?.Parent as ComponentDefinition;
            Parameter p = def != null ? (Parameter)def.Parameters.ModelParameters.AddByValue(d, "cm") : new ModelParameter(null, "d", "cm");
            if (def == null) p.Value = d;
            return new DimensionConstraint { Parameter = p, Driven = Driven };
        }
    }

    public partial class Profile : InventorCollection<ProfilePath>
    {
        internal readonly PlanarSketch sketch;
        internal readonly List<SketchEntity> entities;

        internal Profile(PlanarSketch sketch, IEnumerable<SketchEntity> entities)
        {
            this.sketch = sketch;
            Parent = sketch;
            this.entities = entities.ToList();
            items.Add(new ProfilePath(this));
        }

        public new PlanarSketch Parent { get { return sketch; } private set { base.Parent = value; } }
    }

    public partial class ProfilePath : InventorCollection<ProfileEntity>
    {
        internal ProfilePath(Profile profile)
        {
            Parent = profile;
            items.AddRange(profile.entities.Select(e => new ProfileEntity(e)));
        }

        /// <summary>
        /// This stub always reports the path as closed, whatever its entities are, whereas Inventor
        /// reports whether the profile path actually forms a closed loop.
        /// </summary>
        public bool Closed { get { return true; } }
    }

    public partial class ProfileEntity
    {
        internal ProfileEntity(SketchEntity entity) { SketchEntity = entity; }

        public SketchEntity SketchEntity { get; private set; }

        public object Curve
        {
            get
            {
                switch (SketchEntity)
                {
                    case SketchLine l: return l.Geometry;
                    case SketchArc a: return a.Geometry;
                    case SketchCircle c: return c.Geometry;
                    case SketchSpline s: return s.Geometry;
                    default: return null;
                }
            }
        }

        public Curve2dTypeEnum CurveType
        {
            get
            {
                switch (SketchEntity)
                {
                    case SketchLine _: return Curve2dTypeEnum.kLineSegmentCurve2d;
                    case SketchArc _: return Curve2dTypeEnum.kCircularArcCurve2d;
                    case SketchCircle _: return Curve2dTypeEnum.kCircleCurve2d;
                    case SketchSpline _: return Curve2dTypeEnum.kBSplineCurve2d;
                    default: return Curve2dTypeEnum.kUnknownCurve2d;
                }
            }
        }
    }

    public partial class Profiles : InventorCollection<Profile>
    {
        private readonly PlanarSketch sketch;

        internal Profiles(PlanarSketch sketch)
        {
            this.sketch = sketch;
            Parent = sketch;
        }

        /// <summary>A profile of the given sketch entities (all curves of the sketch when none are given).</summary>
        public Profile AddForSolid(bool Combine = true, object Curves = null, object Reserved = null)
        {
            IEnumerable<SketchEntity> entities = Curves is System.Collections.IEnumerable list && !(Curves is string)
                ? list.Cast<object>().OfType<SketchEntity>()
                : sketch.entities.Where(e => !(e is SketchPoint) && !e.Construction);
            var profile = new Profile(sketch, entities);
            AddItem(profile);
            return profile;
        }

        public Profile AddForSurface(object Curves = null) { return AddForSolid(true, Curves); }
    }

    /// <summary>A sketch on a plane: entities in 2D sketch space mapped to model space by the plane's axes.</summary>
    public partial class PlanarSketch : Sketch
    {
        internal readonly List<SketchEntity> entities = new List<SketchEntity>();
        internal Point origin = new Point();
        internal Vector xAxis = new Vector(1, 0, 0), yAxis = new Vector(0, 1, 0);

        internal PlanarSketch() { }

        internal PlanarSketch(ComponentDefinition definition, object planarEntity, string name)
        {
            Parent = definition;
            PlanarEntity = planarEntity;
            Name = name;
            if (planarEntity is WorkPlane wp) { origin = wp.Origin.Copy(); xAxis = wp.XAxis.Copy(); yAxis = wp.YAxis.Copy(); }
            else if (planarEntity is Face f && f.Geometry is Plane p)
            {
                origin = p.RootPoint.Copy();
                Geo.Basis(p.Normal.AsVector(), out xAxis, out yAxis);
            }
        }

        public object PlanarEntity { get; private set; }

        public Plane PlanarEntityGeometry { get { return new Plane(origin.Copy(), xAxis.CrossProduct(yAxis).AsUnitVector()); } }

        public bool DeferUpdates { get; set; }

        public bool DimensionsVisible { get; set; } = true;

        public Color Color { get; set; }

        internal void MarkDirty()
        {
            var def = Parent as ComponentDefinition;
            if (def != null) def.Document.Dirty = true;
        }

        public Point SketchToModelSpace(Point2d Point)
        {
            return new Point(origin.X + xAxis.X * Point.X + yAxis.X * Point.Y, origin.Y + xAxis.Y * Point.X + yAxis.Y * Point.Y, origin.Z + xAxis.Z * Point.X + yAxis.Z * Point.Y);
        }

        public Point2d ModelToSketchSpace(Point Point)
        {
            Vector d = origin.VectorTo(Point);
            return new Point2d(d.DotProduct(xAxis), d.DotProduct(yAxis));
        }

        public SketchPoints SketchPoints { get { return new SketchPoints(this); } }
        public SketchLines SketchLines { get { return new SketchLines(this); } }
        public SketchArcs SketchArcs { get { return new SketchArcs(this); } }
        public SketchCircles SketchCircles { get { return new SketchCircles(this); } }
        public SketchSplines SketchSplines { get { return new SketchSplines(this); } }
        public SketchImages SketchImages { get { return new SketchImages(this); } }
        public Profiles Profiles { get { return new Profiles(this); } }
        public GeometricConstraints GeometricConstraints { get; } = new GeometricConstraints();
        private DimensionConstraints dimensionConstraints;
        public DimensionConstraints DimensionConstraints { get { return dimensionConstraints ?? (dimensionConstraints = new DimensionConstraints { sketch = this }); } }
    }

    public partial class Sketch : InventorObject
    {
        public string Name { get; set; }
        public bool Visible { get; set; } = true;
        public bool Shared { get; set; }

        internal override Document OwningDocument { get { return (Parent as ComponentDefinition)?.Document; } }

        /// <summary>
        /// Edit and ExitEdit have empty bodies in this stub; in Inventor they put the sketch into
        /// edit mode and take it out again.
        /// </summary>
        public void Edit() { }

        public void ExitEdit() { }

        public void Delete()
        {
            var def = Parent as ComponentDefinition;
            if (def != null) def.sketches.Remove(this);
        }
    }

    public partial class Sketch3D : InventorObject
    {
        internal readonly List<SketchEntity3D> entities = new List<SketchEntity3D>();

        public string Name { get; set; }
        public bool Visible { get; set; } = true;

        public Sketch3DEntities SketchLines3D { get { return new Sketch3DEntities(entities.OfType<SketchLine3D>()) { sketch = this }; } }
        public Sketch3DEntities SketchSplines3D { get { return new Sketch3DEntities(entities.OfType<SketchSpline3D>()) { sketch = this }; } }
        public Sketch3DEntities SketchArcs3D { get { return new Sketch3DEntities(entities.OfType<SketchArc3D>()); } }
    }

    public partial class Sketch3DEntities : InventorCollection<SketchEntity3D>
    {
        internal Sketch3DEntities(IEnumerable<SketchEntity3D> entities) { items.AddRange(entities); }
    }

    public partial class SketchEntity3D : InventorObject
    {
        public virtual object Geometry3d { get { return null; } }
        public bool Construction { get; set; }
    }

    public partial class SketchPoint3D : SketchEntity3D
    {
        internal SketchPoint3D(Point point) { Geometry = point; }

        public Point Geometry { get; private set; }

        public override object Geometry3d { get { return Geometry; } }
    }

    public partial class SketchLine3D
    {
        internal LineSegment geometry;
        public override object Geometry3d { get { return geometry; } }
    }

    public partial class SketchSpline3D : SketchEntity3D
    {
        internal BSplineCurve geometry;
        public override object Geometry3d { get { return geometry; } }
    }

    public partial class SketchArc3D : SketchEntity3D
    {
        internal Arc3d geometry;
        public override object Geometry3d { get { return geometry; } }
    }

    public partial class PlanarSketches : InventorCollection<PlanarSketch>
    {
        private readonly ComponentDefinition definition;

        internal PlanarSketches(ComponentDefinition definition)
        {
            this.definition = definition;
            Parent = definition;
            items.AddRange(definition.sketches.OfType<PlanarSketch>());
        }

        internal override string NameOf(PlanarSketch item) { return item.Name; }

        public PlanarSketch Add(object PlanarEntity, bool UseFaceEdges = false)
        {
            var sketch = new PlanarSketch(definition, PlanarEntity, "Sketch" + (definition.sketches.Count + 1));
            definition.sketches.Add(sketch);
            AddItem(sketch);
            definition.Document.Dirty = true;
            return sketch;
        }
    }

    public partial class Sketches3D : InventorCollection<Sketch3D>
    {
        internal Sketches3D(IEnumerable<Sketch3D> sketches) { items.AddRange(sketches); }
    }

    public partial class Path : InventorCollection<PathEntity>
    {
        internal Path(object curve) { items.Add(new PathEntity { SketchEntity = curve }); }
    }

    public partial class PathEntity
    {
        public object SketchEntity { get; internal set; }
        public object Curve { get { return (SketchEntity as SketchEntity3D)?.Geometry3d ?? SketchEntity; } }
    }

    // ---------- features ----------

    public abstract partial class PartFeature : InventorObject
    {
        internal ComponentDefinition definition;

        public string Name { get; set; }
        public bool Suppressed { get; set; }
        public string ExtendedName { get { return Name; } }

        internal override Document OwningDocument { get { return definition?.Document; } }

        /// <summary>The faces the feature made (those of a revolve or an extrude; none for the others).</summary>
        public Faces Faces { get { return new Faces(definition == null ? new Face[0] : definition.bodies.SelectMany(b => b.faces).Where(f => f.CreatedByFeature == this)); } }

        public void Delete(bool RetainConsumedSketches = false, bool RetainDependentFeaturesAndSketches = false, bool RetainDependentWorkFeatures = false)
        {
            // The three Retain flags are ignored here, and only the feature and its faces are
            // removed; in Inventor they decide whether consumed sketches and dependent features,
            // sketches and work features survive the delete.
            if (definition == null) return;
            definition.features.Remove(this);
            foreach (SurfaceBody b in definition.bodies) b.faces.RemoveAll(f => f.CreatedByFeature == this);
            definition.Document.Dirty = true;
        }
    }

    public partial class RevolveFeature : PartFeature
    {
        public Profile Profile { get; internal set; }
        public object AxisEntity { get; internal set; }
        public PartFeatureOperationEnum Operation { get; internal set; }
        public double Angle { get; internal set; } = 2 * Math.PI;
    }

    public partial class ExtrudeDefinition
    {
        public Profile Profile { get; internal set; }
        public PartFeatureOperationEnum Operation { get; set; }
        public double Distance { get; private set; }
        public PartFeatureExtentDirectionEnum Direction { get; private set; }

        public void SetDistanceExtent(object Distance, PartFeatureExtentDirectionEnum ExtentDirection)
        {
            this.Distance = Distance is string s ? ExpressionEvaluator.Evaluate(s, "cm", (Profile?.sketch?.Parent as PartComponentDefinition)?.Parameters) : Convert.ToDouble(Distance, CultureInfo.InvariantCulture);
            Direction = ExtentDirection;
        }

        public void SetThroughAllExtent(PartFeatureExtentDirectionEnum ExtentDirection) { Direction = ExtentDirection; }
    }

    public partial class ExtrudeFeature : PartFeature
    {
        public ExtrudeDefinition Definition { get; internal set; }
        public Profile Profile { get { return Definition.Profile; } }
    }

    public partial class SweepDefinition
    {
        public Path Path { get; internal set; }
        public Profile Profile { get; internal set; }
    }

    public partial class SweepFeature : PartFeature
    {
        public SweepDefinition Definition { get; internal set; }
    }

    public partial class LoftDefinition
    {
        public ObjectCollection Sections { get; internal set; }
        public PartFeatureOperationEnum Operation { get; set; }
    }

    public partial class LoftFeature : PartFeature
    {
        public LoftDefinition Definition { get; internal set; }
    }

    public partial class FilletDefinition
    {
        internal readonly List<KeyValuePair<object, object>> edgeSets = new List<KeyValuePair<object, object>>();

        public object AddConstantRadiusEdgeSet(object Edges, object Radius)
        {
            edgeSets.Add(new KeyValuePair<object, object>(Edges, Radius));
            return Edges;
        }
    }

    public partial class FilletFeature : PartFeature
    {
        public FilletDefinition Definition { get; internal set; }
    }

    /// <summary>What a client feature holds: its entities, client graphics and data sets.</summary>
    public partial class ClientFeatureDefinition
    {
        internal readonly ClientGraphicsCollection graphics;
        internal readonly GraphicsDataSetsCollection dataSets;

        internal ClientFeatureDefinition(string name, ComponentDefinition definition)
        {
            Name = name;
            graphics = new ClientGraphicsCollection(definition);
            dataSets = new GraphicsDataSetsCollection(definition);
        }

        public string Name { get; set; }
        public ClientGraphicsCollection ClientGraphicsCollection { get { return graphics; } }
        public GraphicsDataSetsCollection GraphicsDataSetsCollection { get { return dataSets; } }
        public ObjectCollection ClientFeatureElements { get; } = new ObjectCollection();
    }

    public partial class ClientFeature : PartFeature
    {
        public ClientFeatureDefinition Definition { get; internal set; }
        public string ClientId { get; internal set; }
    }

    public partial class NonParametricBaseFeatureDefinition
    {
        public ObjectCollection BRepEntities { get; set; }
        public BaseFeatureOutputTypeEnum OutputType { get; set; }
        public bool IsAssociative { get; set; }
    }

    public partial class NonParametricBaseFeature : PartFeature
    {
        public NonParametricBaseFeatureDefinition Definition { get; internal set; }
        public Asset Appearance { get; set; }
    }

    public partial class DecalFeature : PartFeature
    {
        public SketchImage Image { get; internal set; }
        public object Face { get; internal set; }
    }

    public abstract partial class FeatureList<T> : InventorCollection<T> where T : PartFeature
    {
        internal readonly ComponentDefinition definition;

        internal FeatureList(ComponentDefinition definition)
        {
            this.definition = definition;
            Parent = definition;
            items.AddRange(definition.features.OfType<T>());
        }

        internal override string NameOf(T item) { return item.Name; }

        internal TF Keep<TF>(TF feature, string baseName) where TF : PartFeature
        {
            feature.definition = definition;
            feature.Parent = definition;
            if (string.IsNullOrEmpty(feature.Name)) feature.Name = baseName + (definition.features.Count(f => f.GetType() == feature.GetType()) + 1);
            // A feature the code adds itself: the part is modelled by the code from now on, not by its build recipe.
            if (definition is PartComponentDefinition part && !part.building) part.buildRecipe = null;
            definition.features.Add(feature);
            if (feature is T t) AddItem(t);
            definition.Document.Dirty = true;
            return feature;
        }
    }

    public partial class RevolveFeatures : FeatureList<RevolveFeature>
    {
        internal RevolveFeatures(ComponentDefinition definition) : base(definition) { }

        public RevolveFeature AddFull(Profile Profile, object AxisEntity, PartFeatureOperationEnum Operation)
        {
            var feature = Keep(new RevolveFeature { Profile = Profile, AxisEntity = AxisEntity, Operation = Operation }, "Revolution");
            Revolve.MakeFaces(feature);
            return feature;
        }

        public RevolveFeature AddByAngle(Profile Profile, object AxisEntity, object Angle, PartFeatureExtentDirectionEnum ExtentDirection, PartFeatureOperationEnum Operation)
        {
            double angle = Angle is string s ? ExpressionEvaluator.Evaluate(s, "deg", definition.Parameters) : Convert.ToDouble(Angle, CultureInfo.InvariantCulture);
            var feature = Keep(new RevolveFeature { Profile = Profile, AxisEntity = AxisEntity, Operation = Operation, Angle = angle }, "Revolution");
            Revolve.MakeFaces(feature);
            return feature;
        }
    }

    public partial class ExtrudeFeatures : FeatureList<ExtrudeFeature>
    {
        internal ExtrudeFeatures(ComponentDefinition definition) : base(definition) { }

        public ExtrudeDefinition CreateExtrudeDefinition(Profile Profile, PartFeatureOperationEnum Operation)
        {
            return new ExtrudeDefinition { Profile = Profile, Operation = Operation };
        }

        public ExtrudeFeature Add(ExtrudeDefinition Definition)
        {
            var feature = Keep(new ExtrudeFeature { Definition = Definition }, "Extrusion");
            Extrude.MakeFaces(feature);
            return feature;
        }
    }

    public partial class SweepFeatures : FeatureList<SweepFeature>
    {
        internal SweepFeatures(ComponentDefinition definition) : base(definition) { }

        public SweepFeature AddUsingPath(Profile Profile, Path Path, PartFeatureOperationEnum Operation, SweepProfileOrientationEnum ProfileOrientation = SweepProfileOrientationEnum.kNormalToPath, object TaperAngle = null, object TwistAngle = null)
        {
            // ProfileOrientation, TaperAngle and TwistAngle are ignored in this stub, and the
            // Operation argument is passed on to the face builder rather than being stored on the
            // definition; in Inventor those values shape the swept solid.
            SweepFeature feature = Keep(new SweepFeature { Definition = new SweepDefinition { Path = Path, Profile = Profile } }, "Sweep");
            Sweep.MakeFaces(feature, Operation);
            return feature;
        }
    }

    public partial class LoftFeatures : FeatureList<LoftFeature>
    {
        internal LoftFeatures(ComponentDefinition definition) : base(definition) { }

        public LoftDefinition CreateLoftDefinition(ObjectCollection Sections, PartFeatureOperationEnum Operation)
        {
            return new LoftDefinition { Sections = Sections, Operation = Operation };
        }

        public LoftFeature Add(LoftDefinition Definition)
        {
            var feature = Keep(new LoftFeature { Definition = Definition }, "Loft");
            Loft.MakeFaces(feature);
            return feature;
        }
    }

    public partial class FilletFeatures : FeatureList<FilletFeature>
    {
        internal FilletFeatures(ComponentDefinition definition) : base(definition) { }

        public FilletDefinition CreateFilletDefinition() { return new FilletDefinition(); }

        public FilletFeature Add(FilletDefinition FilletDefinition, bool SetbackAtVertex = false, bool RollAlongSharpEdges = false, bool AutomaticEdgeChain = true, bool PreserveAllFeatures = false, bool Rolling = false)
        {
            return Keep(new FilletFeature { Definition = FilletDefinition }, "Fillet");
        }
    }

    public partial class ClientFeatures : FeatureList<ClientFeature>
    {
        internal ClientFeatures(ComponentDefinition definition) : base(definition) { }

        public ClientFeatureDefinition CreateDefinition(string Name, object StartElement = null, object StopElement = null, object Reserved = null)
        {
            return new ClientFeatureDefinition(Name, definition);
        }

        public ClientFeature Add(ClientFeatureDefinition Definition, string ClientId)
        {
            return Keep(new ClientFeature { Definition = Definition, ClientId = ClientId, Name = Definition.Name }, "ClientFeature");
        }
    }

    public partial class NonParametricBaseFeatures : FeatureList<NonParametricBaseFeature>
    {
        internal NonParametricBaseFeatures(ComponentDefinition definition) : base(definition) { }

        public NonParametricBaseFeatureDefinition CreateDefinition() { return new NonParametricBaseFeatureDefinition(); }

        /// <summary>A base feature of bodies: their faces are copied into the part.</summary>
        public NonParametricBaseFeature AddByDefinition(NonParametricBaseFeatureDefinition Definition)
        {
            var feature = Keep(new NonParametricBaseFeature { Definition = Definition }, "Base");
            if (Definition.BRepEntities != null && definition is PartComponentDefinition part)
                foreach (object o in Definition.BRepEntities)
                    if (o is SurfaceBody b)
                    {
                        SurfaceBody body = part.AddBody("Solid" + part.bodies.Count);
                        foreach (Face f in b.faces)
                        {
                            Face copy = body.AddFace(f.Geometry, f.PointOnFace);
                            copy.meshCoordinates = f.meshCoordinates;
                            copy.meshNormals = f.meshNormals;
                            copy.meshIndices = f.meshIndices;
                            copy.CreatedByFeature = feature;
                        }
                    }
            return feature;
        }
    }

    public partial class DecalFeatures : FeatureList<DecalFeature>
    {
        internal DecalFeatures(ComponentDefinition definition) : base(definition) { }

        public DecalFeature Add(SketchImage Image, object Faces, bool ChainFaces = false, bool AutoProject = false)
        {
            // ChainFaces and AutoProject are ignored and no image is projected onto any face here;
            // in Inventor the decal is wrapped onto the chosen faces.
            return Keep(new DecalFeature { Image = Image, Face = Faces }, "Decal");
        }
    }

    public partial class PartFeatures : InventorCollection<PartFeature>
    {
        private readonly ComponentDefinition definition;

        internal PartFeatures(ComponentDefinition definition)
        {
            this.definition = definition;
            Parent = definition;
            items.AddRange(definition.features);
        }

        internal override string NameOf(PartFeature item) { return item.Name; }

        public RevolveFeatures RevolveFeatures { get { return new RevolveFeatures(definition); } }
        public ExtrudeFeatures ExtrudeFeatures { get { return new ExtrudeFeatures(definition); } }
        public SweepFeatures SweepFeatures { get { return new SweepFeatures(definition); } }
        public LoftFeatures LoftFeatures { get { return new LoftFeatures(definition); } }
        public FilletFeatures FilletFeatures { get { return new FilletFeatures(definition); } }
        public ClientFeatures ClientFeatures { get { return new ClientFeatures(definition); } }
        public NonParametricBaseFeatures NonParametricBaseFeatures { get { return new NonParametricBaseFeatures(definition); } }
        public DecalFeatures DecalFeatures { get { return new DecalFeatures(definition); } }

        public Path CreatePath(object Entity) { return new Path(Entity); }

        public int IndexOf(object Feature) { return items.IndexOf(Feature as PartFeature) + 1; }
    }

    // ---------- assembly constraints and patterns ----------

    public partial class AssemblyConstraint : InventorObject
    {
        internal AssemblyComponentDefinition definition;

        public string Name { get; set; }
        public object EntityOne { get; internal set; }
        public object EntityTwo { get; internal set; }
        public bool Suppressed { get; set; }

        public void Delete()
        {
            if (definition != null) { definition.constraints.Remove(this); definition.Document.Dirty = true; }
            // the constraint's own model parameter goes with it
            ((this as MateConstraint)?.Offset ?? (this as FlushConstraint)?.Offset ?? (this as AngleConstraint)?.Angle ?? (this as InsertConstraint)?.Distance)?.Delete();
        }
    }

    public partial class MateConstraint : AssemblyConstraint
    {
        public Parameter Offset { get; internal set; }
    }

    public partial class FlushConstraint : AssemblyConstraint
    {
        public Parameter Offset { get; internal set; }
    }

    public partial class AngleConstraint : AssemblyConstraint
    {
        public Parameter Angle { get; internal set; }
    }

    public partial class InsertConstraint : AssemblyConstraint
    {
        public Parameter Distance { get; internal set; }
    }

    /// <summary>Constraints are kept; mates and flushes of work planes are held on update, inserts of circular edges solved as made (ConstraintSolve).</summary>
    public partial class AssemblyConstraints : InventorCollection<AssemblyConstraint>
    {
        private readonly AssemblyComponentDefinition definition;

        internal AssemblyConstraints(AssemblyComponentDefinition definition)
        {
            this.definition = definition;
            Parent = definition;
            items.AddRange(definition.constraints);
        }

        internal override string NameOf(AssemblyConstraint item) { return item.Name; }

        private Parameter Value(object value, string units)
        {
            ModelParameter p = definition.Parameters.ModelParameters.AddByValue(0, units);
            if (value is string s) p.Expression = s; else if (value != null) p.Value = Convert.ToDouble(value, CultureInfo.InvariantCulture);
            return p;
        }

        private T Keep<T>(T c, object one, object two, string baseName) where T : AssemblyConstraint
        {
            c.definition = definition;
            c.Parent = definition;
            c.EntityOne = one;
            c.EntityTwo = two;
            c.Name = baseName + ":" + (definition.constraints.Count + 1);
            definition.constraints.Add(c);
            AddItem(c);
            definition.Document.Dirty = true;
            return c;
        }

        public MateConstraint AddMateConstraint(object EntityOne, object EntityTwo, object Offset, InferredTypeEnum EntityOneInferredType = InferredTypeEnum.kNoInference, InferredTypeEnum EntityTwoInferredType = InferredTypeEnum.kNoInference, object BiasPointOne = null, object BiasPointTwo = null)
        {
            // The inferred types and bias points are ignored in this stub; in Inventor they pick
            // which geometry of each entity the mate uses and which of the possible solutions is
            // taken.
            var c = Keep(new MateConstraint { Offset = Value(Offset, "cm") }, EntityOne, EntityTwo, "Mate");
            ConstraintSolve.Learn(c);
            return c;
        }

        public FlushConstraint AddFlushConstraint(object EntityOne, object EntityTwo, object Offset, object BiasPointOne = null, object BiasPointTwo = null)
        {
            var c = Keep(new FlushConstraint { Offset = Value(Offset, "cm") }, EntityOne, EntityTwo, "Flush");
            ConstraintSolve.Learn(c);
            return c;
        }

        public AngleConstraint AddAngleConstraint(object EntityOne, object EntityTwo, object Angle, AngleConstraintSolutionTypeEnum SolutionType = AngleConstraintSolutionTypeEnum.kDirectedSolution, object ReferenceVectorEntity = null, object BiasPointOne = null, object BiasPointTwo = null)
        {
            // The angle constraint is only recorded here, and SolutionType, ReferenceVectorEntity
            // and the bias points are ignored; in Inventor the occurrences are rotated to satisfy
            // the angle.
            return Keep(new AngleConstraint { Angle = Value(Angle, "deg") }, EntityOne, EntityTwo, "Angle");
        }

        public InsertConstraint AddInsertConstraint(object EntityOne, object EntityTwo, bool AxesOpposed, object Distance, object BiasPointOne = null, object BiasPointTwo = null)
        {
            var c = Keep(new InsertConstraint { Distance = Value(Distance, "cm") }, EntityOne, EntityTwo, "Insert");
            ConstraintSolve.Run(definition);
            return c;
        }
    }

    public partial class OccurrencePatternElement
    {
        public ComponentOccurrencesEnumerator Occurrences { get; internal set; }
    }

    public partial class OccurrencePattern
    {
        public string Name { get; set; }
        public OccurrencePatternElements OccurrencePatternElements { get; } = new OccurrencePatternElements();
    }

    public partial class OccurrencePatternElements : InventorCollection<OccurrencePatternElement> { }

    public partial class OccurrencePatterns : InventorCollection<OccurrencePattern> { }

    /// <summary>Keys that identify objects across sessions (by name or transient key).</summary>
    public partial class ReferenceKeyManager
    {
        private readonly Document document;

        internal ReferenceKeyManager(Document document) { this.document = document; }

        /// <summary>
        /// The key context is always 1 in this stub, and the saved context is always one fixed
        /// byte; in Inventor each context is distinct and its array carries the data needed to bind
        /// keys later.
        /// </summary>
        public int CreateKeyContext() { return 1; }

        public void SaveContextToArray(int KeyContext, ref byte[] ContextArray) { ContextArray = new byte[] { 1 }; }

        /// <summary>
        /// The array is not read here and the fixed context 1 is returned, whereas Inventor
        /// restores the context that the array holds.
        /// </summary>
        public int LoadContextFromArray(ref byte[] ContextArray) { return 1; }

        /// <summary>The object a key made by GetReferenceKey stands for (faces by occurrence and transient key, occurrences by name).</summary>
        public object BindKeyToObject(ref byte[] ReferenceKey, int KeyContext, out object MatchType)
        {
            MatchType = null;
            return KeyBinding.Find(document, ReferenceKey);
        }

        public string KeyToString(ref byte[] ReferenceKey) { return Convert.ToBase64String(ReferenceKey ?? new byte[0]); }

        public void StringToKey(string KeyString, ref byte[] ReferenceKey) { ReferenceKey = Convert.FromBase64String(KeyString); }
    }

    internal static class KeyBinding
    {
        internal static object Find(Document doc, byte[] key)
        {
            if (key == null) return null;
            if (key.Length == 4)
            {
                int k = BitConverter.ToInt32(key, 0);
                foreach (Face f in AllFaces(doc)) if (f.TransientKey == k) return f;
                return null;
            }
            string text = System.Text.Encoding.UTF8.GetString(key);
            if (doc is AssemblyDocument asm)
                foreach (ComponentOccurrence o in asm.ComponentDefinition.Occurrences.items) if (o.Name == text) return o;
            return null;
        }

        private static IEnumerable<Face> AllFaces(Document doc)
        {
            if (doc is PartDocument part)
                foreach (SurfaceBody b in part.ComponentDefinition.bodies) foreach (Face f in b.faces) yield return f;
            if (doc is AssemblyDocument asm)
                foreach (ComponentOccurrence o in asm.ComponentDefinition.Occurrences.items)
                    foreach (SurfaceBody b in o.SurfaceBodies) foreach (Face f in b.Faces) yield return f;
        }
    }

    // ---------- the definitions' members ----------

    public partial class ComponentDefinition
    {
        internal readonly List<WorkPlane> workPlanes = new List<WorkPlane>();
        internal readonly List<WorkAxis> workAxes = new List<WorkAxis>();
        internal readonly List<WorkPoint> workPoints = new List<WorkPoint>();
        internal readonly List<Sketch> sketches = new List<Sketch>();
        internal readonly List<Sketch3D> sketches3D = new List<Sketch3D>();
        internal readonly List<PartFeature> features = new List<PartFeature>();
        internal readonly List<SurfaceBody> bodies = new List<SurfaceBody>();
        private ClientGraphicsCollection clientGraphics;

        /// <summary>The origin planes, axes and centre point every definition starts with.</summary>
        internal void AddOrigin()
        {
            var o = new Point();
            workPlanes.Add(new WorkPlane(this, "YZ Plane", o, new Vector(0, 1, 0), new Vector(0, 0, 1)) { IsCoordinateSystemElement = true, Visible = false });
            workPlanes.Add(new WorkPlane(this, "XZ Plane", o, new Vector(1, 0, 0), new Vector(0, 0, -1)) { IsCoordinateSystemElement = true, Visible = false });
            workPlanes.Add(new WorkPlane(this, "XY Plane", o, new Vector(1, 0, 0), new Vector(0, 1, 0)) { IsCoordinateSystemElement = true, Visible = false });
            workAxes.Add(new WorkAxis(this, "X Axis", o, new UnitVector(1, 0, 0)) { IsCoordinateSystemElement = true, Visible = false });
            workAxes.Add(new WorkAxis(this, "Y Axis", o, new UnitVector(0, 1, 0)) { IsCoordinateSystemElement = true, Visible = false });
            workAxes.Add(new WorkAxis(this, "Z Axis", o, new UnitVector(0, 0, 1)) { IsCoordinateSystemElement = true, Visible = false });
            workPoints.Add(new WorkPoint(this, "Center Point", o) { IsCoordinateSystemElement = true, Visible = false });
        }

        private bool originMade;

        private void EnsureOrigin()
        {
            if (originMade) return;
            originMade = true;
            AddOrigin();
        }

        public WorkPlanes WorkPlanes { get { EnsureOrigin(); return new WorkPlanes(this); } }
        public WorkAxes WorkAxes { get { EnsureOrigin(); return new WorkAxes(this); } }
        public WorkPoints WorkPoints { get { EnsureOrigin(); return new WorkPoints(this); } }
        public PlanarSketches Sketches { get { return new PlanarSketches(this); } }
        public Sketches3D Sketches3D { get { return new Sketches3D(sketches3D) { definition = this }; } }
        public PartFeatures Features { get { return new PartFeatures(this); } }
        public WorkSurfaces WorkSurfaces { get; } = new WorkSurfaces();

        public ClientGraphicsCollection ClientGraphicsCollection
        {
            get
            {
                if (clientGraphics == null) clientGraphics = new ClientGraphicsCollection(this);
                return clientGraphics;
            }
        }

        /// <summary>Deletes the given features, sketches, work features, occurrences or constraints.</summary>
        public void DeleteObjects(ObjectCollection Objects, bool RetainConsumedSketches = false, bool RetainDependentFeaturesAndSketches = false, bool RetainDependentWorkFeatures = false)
        {
            foreach (object o in Objects)
            {
                switch (o)
                {
                    case PartFeature f: f.Delete(); break;
                    case Sketch s: s.Delete(); break;
                    case WorkPlane w: w.Delete(); break;
                    case WorkAxis w: w.Delete(); break;
                    case WorkPoint w: w.Delete(); break;
                    case ComponentOccurrence c: c.Delete(); break;
                    case AssemblyConstraint c: c.Delete(); break;
                }
            }
        }
    }

    public partial class PartComponentDefinition
    {
        public Material Material { get; set; } = new Material("Default");

        public bool IsContentMember { get; internal set; }
    }

    public partial class PartDocument
    {
        public void DeleteObjects(ObjectCollection Objects, bool RetainConsumedSketches = false, bool RetainDependentFeaturesAndSketches = false, bool RetainDependentWorkFeatures = false)
        {
            ComponentDefinition.DeleteObjects(Objects, RetainConsumedSketches, RetainDependentFeaturesAndSketches, RetainDependentWorkFeatures);
        }
    }

    public partial class AssemblyComponentDefinition
    {
        internal readonly List<AssemblyConstraint> constraints = new List<AssemblyConstraint>();

        public AssemblyConstraints Constraints { get { return new AssemblyConstraints(this); } }

        public OccurrencePatterns OccurrencePatterns { get; } = new OccurrencePatterns();

        /// <summary>Sets a property (Grounded, Visible, Enabled, Suppressed) on every occurrence of the collection.</summary>
        public void SetOccurrencesProperty(ObjectCollection Occurrences, string PropertyName, object Value)
        {
            foreach (ComponentOccurrence o in Occurrences.Cast<object>().OfType<ComponentOccurrence>())
            {
                bool b = Convert.ToBoolean(Value);
                switch (PropertyName)
                {
                    case "Grounded": o.Grounded = b; break;
                    case "Visible": o.Visible = b; break;
                    case "Enabled": o.Enabled = b; break;
                    case "Suppressed": if (b) o.Suppress(); else o.Unsuppress(); break;
                }
            }
        }

        /// <summary>Moves each occurrence to its matrix (ObjectCollection of occurrences and of matrices).</summary>
        public void TransformOccurrences(ObjectCollection Occurrences, ObjectCollection Transformations, bool IgnoreConstraints = true)
        {
            // IgnoreConstraints is ignored in this stub, and each matrix is simply written to its
            // occurrence; in Inventor, passing false makes the move respect the assembly
            // constraints.
            var occs = Occurrences.Cast<object>().ToList();
            var mats = Transformations.Cast<object>().ToList();
            for (int i = 0; i < occs.Count && i < mats.Count; i++)
                ((ComponentOccurrence)occs[i]).Transformation = (Matrix)mats[i];
        }

        /// <summary>
        /// The faces a ray meets, nearest first, with the hit points: by the triangle meshes of the
        /// faces of the leaf occurrences, at any depth (faces without a mesh are not hit).
        /// </summary>
        public void FindUsingRay(Point RayStartPoint, UnitVector RayDirection, double Radius, out ObjectsEnumerator FoundEntities, out ObjectsEnumerator LocationPoints, bool FindFirstOnly = false, object ProxyContext = null)
        {
            // Radius and ProxyContext are ignored here, so only an exact ray is tested; in
            // Inventor, Radius widens the search into a tube around the ray.
            var faces = Occurrences.AllLeafOccurrences.Occurrences.Where(o => !o.Suppressed && o.Visible).SelectMany(o => o.SurfaceBodies.Cast<SurfaceBody>()).SelectMany(b => b.Faces.Cast<Face>());
            RayMesh.Find(faces, RayStartPoint, RayDirection, FindFirstOnly, out FoundEntities, out LocationPoints);
        }
    }

    internal static class RayMesh
    {
        /// <summary>The faces a ray meets (by their triangle meshes; faces without one are not hit), nearest first.</summary>
        internal static void Find(IEnumerable<Face> faces, Point start, UnitVector direction, bool firstOnly, out ObjectsEnumerator found, out ObjectsEnumerator points)
        {
            var hits = new List<KeyValuePair<double, object>>();
            Vector d = direction.AsVector();
            foreach (Face face in faces)
            {
                face.CalculateFacets(0, out int vc, out int fc, out double[] c, out double[] n, out int[] idx);
                double best = double.MaxValue;
                for (int t = 0; t + 2 < idx.Length; t += 3)
                {
                    double dist = Intersect(start, d, c, idx[t] - 1, idx[t + 1] - 1, idx[t + 2] - 1);
                    if (dist > 1e-9 && dist < best) best = dist;
                }
                if (best < double.MaxValue) hits.Add(new KeyValuePair<double, object>(best, face));
            }
            hits.Sort((a, b) => a.Key.CompareTo(b.Key));
            if (firstOnly && hits.Count > 1) hits.RemoveRange(1, hits.Count - 1);
            found = new ObjectsEnumerator(hits.Select(h => h.Value));
            points = new ObjectsEnumerator(hits.Select(h => (object)Geo.Add(start, d, h.Key)));
        }

        /// <summary>Distance along the ray to the triangle (Möller–Trumbore), or -1.</summary>
        internal static double Intersect(Point o, Vector d, double[] c, int i0, int i1, int i2)
        {
            if (Math.Max(i0, Math.Max(i1, i2)) * 3 + 2 >= c.Length || Math.Min(i0, Math.Min(i1, i2)) < 0) return -1;
            double ax = c[3 * i0], ay = c[3 * i0 + 1], az = c[3 * i0 + 2];
            double e1x = c[3 * i1] - ax, e1y = c[3 * i1 + 1] - ay, e1z = c[3 * i1 + 2] - az;
            double e2x = c[3 * i2] - ax, e2y = c[3 * i2 + 1] - ay, e2z = c[3 * i2 + 2] - az;
            double px = d.Y * e2z - d.Z * e2y, py = d.Z * e2x - d.X * e2z, pz = d.X * e2y - d.Y * e2x;
            double det = e1x * px + e1y * py + e1z * pz;
            if (Math.Abs(det) < 1e-15) return -1;
            double inv = 1 / det;
            double tx = o.X - ax, ty = o.Y - ay, tz = o.Z - az;
            double u = (tx * px + ty * py + tz * pz) * inv;
            if (u < 0 || u > 1) return -1;
            double qx = ty * e1z - tz * e1y, qy = tz * e1x - tx * e1z, qz = tx * e1y - ty * e1x;
            double v = (d.X * qx + d.Y * qy + d.Z * qz) * inv;
            if (v < 0 || u + v > 1) return -1;
            return (e2x * qx + e2y * qy + e2z * qz) * inv;
        }
    }

    /// <summary>
    /// The faces of a full or partial revolve of a sketch profile: each line or arc of the profile
    /// sweeps a plane, cylinder, cone or sphere, kept as the face's geometry together with a triangle
    /// mesh (splines sweep a meshed face without analytic geometry).
    /// </summary>
    internal static class Revolve
    {
        private const int Steps = 48;

        internal static void MakeFaces(RevolveFeature feature)
        {
            var part = feature.definition as PartComponentDefinition;
            PlanarSketch sketch = feature.Profile == null ? null : feature.Profile.sketch;
            if (part == null || sketch == null) return;
            if (!AxisOf(feature.AxisEntity, sketch, out Point axisPoint, out Vector axis)) return;
            SurfaceBody body = part.bodies.FirstOrDefault() ?? part.AddBody("Solid1");
            foreach (SketchEntity e in feature.Profile.entities)
            {
                if (e == feature.AxisEntity) continue;
                List<Point> curve = Sample(e, sketch);
                if (curve == null || curve.Count < 2) continue;
                object geometry = AnalyticSurface(e, sketch, axisPoint, axis);
                Face face = body.AddFace(geometry, null);
                face.CreatedByFeature = feature;
                face.fromEntity = e;
                if (e is SketchLine line) face._CreatedFromCurve = line;
                Mesh(face, curve, axisPoint, axis, feature.Angle, Centroid(feature.Profile.entities.Where(x => x != feature.AxisEntity), sketch));
            }
        }

        private static bool AxisOf(object entity, PlanarSketch sketch, out Point point, out Vector axis)
        {
            point = null; axis = null;
            switch (entity)
            {
                case SketchLine l: point = l.StartSketchPoint.Geometry3d; axis = point.VectorTo(l.EndSketchPoint.Geometry3d); break;
                case WorkAxis w: point = w.Line.RootPoint.Copy(); axis = w.Line.Direction.AsVector(); break;
                default: return false;
            }
            if (axis.Length < 1e-12) return false;
            axis.Normalize();
            return true;
        }

        private static List<Point> Sample(SketchEntity e, PlanarSketch sketch)
        {
            switch (e)
            {
                case SketchLine l: return new List<Point> { l.StartSketchPoint.Geometry3d, l.EndSketchPoint.Geometry3d };
                case SketchArc a:
                    {
                        Arc2d g = a.Geometry;
                        var pts = new List<Point>();
                        for (int i = 0; i <= 24; i++)
                        {
                            double t = g.StartAngle + g.SweepAngle * i / 24;
                            pts.Add(sketch.SketchToModelSpace(new Point2d(g.Center.X + g.Radius * Math.Cos(t), g.Center.Y + g.Radius * Math.Sin(t))));
                        }
                        return pts;
                    }
                case SketchSpline s: return s.fitPoints.Select(p => p.Geometry3d).ToList();
                default: return null;
            }
        }

        private static object AnalyticSurface(SketchEntity e, PlanarSketch sketch, Point axisPoint, Vector axis)
        {
            Func<Point, double> along = p => axisPoint.VectorTo(p).DotProduct(axis);
            Func<Point, double> radius = p =>
            {
                Vector v = axisPoint.VectorTo(p);
                Vector a = axis.Copy(); a.ScaleBy(v.DotProduct(axis));
                v.SubtractVector(a);
                return v.Length;
            };
            if (e is SketchLine l)
            {
                Point p0 = l.StartSketchPoint.Geometry3d, p1 = l.EndSketchPoint.Geometry3d;
                double z0 = along(p0), z1 = along(p1), r0 = radius(p0), r1 = radius(p1);
                if (Math.Abs(z1 - z0) < 1e-9) return new Plane(Geo.Add(axisPoint, axis, z0), axis.AsUnitVector());
                if (Math.Abs(r1 - r0) < 1e-9) return new Cylinder(Geo.Add(axisPoint, axis, z0), axis.AsUnitVector(), r0);
                double half = Math.Atan(Math.Abs(r1 - r0) / Math.Abs(z1 - z0));
                bool up = z1 > z0;
                Vector dir = axis.Copy(); if (!up) dir.ScaleBy(-1);
                double rb = up ? r0 : r1;
                return new Cone(Geo.Add(axisPoint, axis, up ? z0 : z1), dir.AsUnitVector(), rb, half, (up ? r1 - r0 : r0 - r1) > 0);
            }
            if (e is SketchArc a)
            {
                Point c = a.CenterSketchPoint.Geometry3d;
                if (radius(c) < 1e-9) return new Sphere(c, a.Radius);
                return new Torus(Geo.Add(axisPoint, axis, along(c)), axis.AsUnitVector(), radius(c), a.Radius);
            }
            return null;
        }

        /// <summary>A point inside the profile: the mean of its curves' points.</summary>
        private static Point Centroid(IEnumerable<SketchEntity> entities, PlanarSketch sketch)
        {
            List<Point> pts = entities.Select(e => Sample(e, sketch)).Where(p => p != null).SelectMany(p => p).ToList();
            return pts.Count == 0 ? new Point() : new Point(pts.Average(p => p.X), pts.Average(p => p.Y), pts.Average(p => p.Z));
        }

        private static void Mesh(Face face, List<Point> curve, Point axisPoint, Vector axis, double angle, Point inner)
        {
            var coords = new List<double>();
            var normals = new List<double>();
            var indices = new List<int>();
            int steps = Math.Max(3, (int)Math.Ceiling(Steps * Math.Abs(angle) / (2 * Math.PI)));
            bool full = Math.Abs(Math.Abs(angle) - 2 * Math.PI) < 1e-9;
            int rings = full ? steps : steps + 1;
            var m = new Matrix();
            for (int s = 0; s < rings; s++)
            {
                m.SetToRotation(angle * s / steps, axis, axisPoint);
                foreach (Point p in curve)
                {
                    Point q = p.Copy();
                    q.TransformBy(m);
                    coords.Add(q.X); coords.Add(q.Y); coords.Add(q.Z);
                }
            }
            int n = curve.Count;
            for (int s = 0; s < steps; s++)
            {
                int s1 = (s + 1) % rings;
                for (int i = 0; i + 1 < n; i++)
                {
                    int a = s * n + i + 1, b = s * n + i + 2, c = s1 * n + i + 2, d = s1 * n + i + 1;
                    indices.AddRange(new[] { a, b, c, a, c, d });
                }
            }
            var eval = new SurfaceEvaluator(face.Geometry);
            double[] pts = coords.ToArray(), nrm = null;
            if (face.Geometry != null) eval.GetNormalAtPoint(ref pts, ref nrm);
            else
                nrm = MeshNormals.OfTriangles(pts, indices.ToArray(), k =>
                {
                    var r = new Matrix();
                    r.SetToRotation(angle * (k / curve.Count) / steps, axis, axisPoint);
                    Point q = inner.Copy();
                    q.TransformBy(r);
                    return q;
                });
            face.meshCoordinates = coords.ToArray();
            face.meshNormals = nrm ?? new double[coords.Count];
            face.meshIndices = indices.ToArray();
        }
    }

    /// <summary>Saves what a part's modelling made: sketches are not kept; bodies keep their faces (geometry and mesh);
    /// a part with a build recipe keeps it and is built from it when read (the faces' attributes from the file).</summary>
    internal static class ModelFile
    {
        private static string Numbers(IEnumerable<double> v) { return string.Join(" ", v.Select(x => x.ToString("R", CultureInfo.InvariantCulture))); }

        private static double[] Doubles(string s) { return string.IsNullOrWhiteSpace(s) ? new double[0] : s.Split(' ').Select(x => double.Parse(x, CultureInfo.InvariantCulture)).ToArray(); }

        private static XElement GeometryElement(object g)
        {
            switch (g)
            {
                case Plane p: return new XElement("Plane", Numbers(Geo.Xyz(p.RootPoint).Concat(Geo.Xyz(p.Normal))));
                case Cylinder c: return new XElement("Cylinder", Numbers(Geo.Xyz(c.BasePoint).Concat(Geo.Xyz(c.AxisVector)).Concat(new[] { c.Radius })));
                case Cone c: return new XElement("Cone", Numbers(Geo.Xyz(c.BasePoint).Concat(Geo.Xyz(c.AxisVector)).Concat(new[] { c.Radius, c.HalfAngle, c.IsExpanding ? 1 : 0 })));
                case Sphere s: return new XElement("Sphere", Numbers(Geo.Xyz(s.CenterPoint).Concat(new[] { s.Radius })));
                case Torus t: return new XElement("Torus", Numbers(Geo.Xyz(t.CenterPoint).Concat(Geo.Xyz(t.AxisVector)).Concat(new[] { t.MajorRadius, t.MinorRadius })));
                default: return new XElement("None");
            }
        }

        private static object GeometryOf(XElement e)
        {
            double[] v = Doubles(e.Value);
            switch (e.Name.LocalName)
            {
                case "Plane": return new Plane(new Point(v[0], v[1], v[2]), new UnitVector(v[3], v[4], v[5]));
                case "Cylinder": return new Cylinder(new Point(v[0], v[1], v[2]), new UnitVector(v[3], v[4], v[5]), v[6]);
                case "Cone": return new Cone(new Point(v[0], v[1], v[2]), new UnitVector(v[3], v[4], v[5]), v[6], v[7], v[8] != 0);
                case "Sphere": return new Sphere(new Point(v[0], v[1], v[2]), v[3]);
                case "Torus": return new Torus(new Point(v[0], v[1], v[2]), new UnitVector(v[3], v[4], v[5]), v[6], v[7]);
                default: return null;
            }
        }

        internal static void Write(Document doc, XElement root)
        {
            var part = doc as PartDocument;
            if (part == null) return;
            var def = part.ComponentDefinition;
            PartBuild.Ensure(def);
            var e = new XElement("Model");
            foreach (WorkPlane w in def.workPlanes.Where(w => !w.IsCoordinateSystemElement))
                e.Add(new XElement("WorkPlane", new XAttribute("Name", w.Name), Numbers(Geo.Xyz(w.Origin).Concat(Geo.Xyz(w.XAxis)).Concat(Geo.Xyz(w.YAxis)))));
            foreach (WorkAxis w in def.workAxes.Where(w => !w.IsCoordinateSystemElement))
                e.Add(new XElement("WorkAxis", new XAttribute("Name", w.Name), Numbers(Geo.Xyz(w.Line.RootPoint).Concat(Geo.Xyz(w.Line.Direction)))));
            foreach (WorkPoint w in def.workPoints.Where(w => !w.IsCoordinateSystemElement))
                e.Add(new XElement("WorkPoint", new XAttribute("Name", w.Name), Numbers(Geo.Xyz(w.Point))));
            foreach (PartFeature f in def.features)
                e.Add(new XElement("Feature", new XAttribute("Kind", f.GetType().Name), new XAttribute("Name", f.Name ?? ""), new XAttribute("Suppressed", f.Suppressed)));
            foreach (SurfaceBody b in def.bodies)
            {
                var be = new XElement("Body", new XAttribute("Name", b.Name));
                foreach (Face f in b.faces)
                {
                    var fe = new XElement("Face", new XAttribute("Feature", (f.CreatedByFeature as PartFeature)?.Name ?? ""), GeometryElement(f.Geometry),
                        new XElement("Mesh", new XElement("Coordinates", Numbers(f.meshCoordinates)), new XElement("Normals", Numbers(f.meshNormals)),
                            new XElement("Indices", string.Join(" ", f.meshIndices))));
                    fe.Add(DocumentFile.WriteAttributeSets(f));
                    be.Add(fe);
                }
                be.Add(DocumentFile.WriteAttributeSets(b));
                e.Add(be);
            }
            root.Add(e);
            if (def.buildRecipe != null) root.Add(new XElement(def.buildRecipe));
        }

        internal static void Read(Document doc, XElement root)
        {
            var part = doc as PartDocument;
            XElement e = root.Element("Model");
            if (part != null && e == null && root.Element("Build") != null) e = new XElement("Model");
            if (part == null || e == null) return;
            var def = part.ComponentDefinition;
            def.WorkPlanes.GetType();
            foreach (XElement w in e.Elements("WorkPlane"))
            {
                double[] v = Doubles(w.Value);
                def.workPlanes.Add(new WorkPlane(def, (string)w.Attribute("Name"), new Point(v[0], v[1], v[2]), new Vector(v[3], v[4], v[5]), new Vector(v[6], v[7], v[8])));
            }
            foreach (XElement w in e.Elements("WorkAxis"))
            {
                double[] v = Doubles(w.Value);
                def.workAxes.Add(new WorkAxis(def, (string)w.Attribute("Name"), new Point(v[0], v[1], v[2]), new UnitVector(v[3], v[4], v[5])));
            }
            foreach (XElement w in e.Elements("WorkPoint"))
            {
                double[] v = Doubles(w.Value);
                def.workPoints.Add(new WorkPoint(def, (string)w.Attribute("Name"), new Point(v[0], v[1], v[2])));
            }
            if (root.Element("Build") != null)
            {
                // A part with a build recipe: its faces come from the recipe; the file's faces give their attributes.
                PartBuild.Read(def, root.Element("Build"));
                var built = def.bodies;
                int bi = 0;
                foreach (XElement be in e.Elements("Body"))
                {
                    if (bi >= built.Count) break;
                    int fi = 0;
                    foreach (XElement fe in be.Elements("Face"))
                        if (fi < built[bi].faces.Count && fe.Element("AttributeSets")?.HasElements == true)
                        {
                            Face f = built[bi].faces[fi++];
                            foreach (AttributeSet old in f.AttributeSets.items.ToList()) old.Delete();
                            DocumentFile.ReadAttributeSets(f, fe.Element("AttributeSets"));
                        }
                        else fi++;
                    DocumentFile.ReadAttributeSets(built[bi++], be.Element("AttributeSets"));
                }
                return;
            }
            var byName = new Dictionary<string, PartFeature>();
            foreach (XElement fe in e.Elements("Feature"))
            {
                PartFeature f;
                switch ((string)fe.Attribute("Kind"))
                {
                    case "RevolveFeature": f = new RevolveFeature(); break;
                    case "ExtrudeFeature": f = new ExtrudeFeature(); break;
                    case "SweepFeature": f = new SweepFeature(); break;
                    case "LoftFeature": f = new LoftFeature(); break;
                    case "FilletFeature": f = new FilletFeature(); break;
                    case "ClientFeature": f = new ClientFeature(); break;
                    case "DecalFeature": f = new DecalFeature(); break;
                    default: f = new NonParametricBaseFeature(); break;
                }
                f.definition = def;
                f.Parent = def;
                f.Name = (string)fe.Attribute("Name");
                f.Suppressed = (bool?)fe.Attribute("Suppressed") ?? false;
                def.features.Add(f);
                byName[f.Name] = f;
            }
            foreach (XElement be in e.Elements("Body"))
            {
                SurfaceBody b = part.ComponentDefinition.AddBody((string)be.Attribute("Name"));
                foreach (XElement fe in be.Elements("Face"))
                {
                    XElement g = fe.Elements().FirstOrDefault(x => x.Name != "Mesh" && x.Name != "AttributeSets");
                    Face f = b.AddFace(g == null ? null : GeometryOf(g), null);
                    PartFeature feature;
                    if (byName.TryGetValue((string)fe.Attribute("Feature") ?? "", out feature)) f.CreatedByFeature = feature;
                    XElement mesh = fe.Element("Mesh");
                    if (mesh != null)
                    {
                        f.meshCoordinates = Doubles((string)mesh.Element("Coordinates"));
                        f.meshNormals = Doubles((string)mesh.Element("Normals"));
                        string idx = (string)mesh.Element("Indices");
                        f.meshIndices = string.IsNullOrWhiteSpace(idx) ? new int[0] : idx.Split(' ').Select(int.Parse).ToArray();
                    }
                    DocumentFile.ReadAttributeSets(f, fe.Element("AttributeSets"));
                }
                DocumentFile.ReadAttributeSets(b, be.Element("AttributeSets"));
            }
        }
    }
}
