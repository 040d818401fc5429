// Stands in for the CAD system's curve and surface geometry (namespace Inventor): planes,
// cylinders, cones, spheres, tori, B-splines, lines, circles, arcs, ellipses, polylines, their 2D
// forms and the surface/curve evaluators. Analytic shapes are evaluated with plain formulas; a
// B-spline keeps its data only. Lengths in cm, angles in radians.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Inventor
{
    public partial class EdgeCollection : ObjectCollection { }

    internal static class Geo
    {
        internal static double[] Xyz(Point p) { return new[] { p.X, p.Y, p.Z }; }
        internal static double[] Xyz(Vector v) { return new[] { v.X, v.Y, v.Z }; }
        internal static double[] Xyz(UnitVector v) { return new[] { v.X, v.Y, v.Z }; }

        /// <summary>Two unit vectors perpendicular to n and to each other.</summary>
        internal static void Basis(Vector n, out Vector u, out Vector v)
        {
            Vector a = Math.Abs(n.X) < 0.9 ? new Vector(1, 0, 0) : new Vector(0, 1, 0);
            u = n.CrossProduct(a);
            u.Normalize();
            v = n.CrossProduct(u);
            v.Normalize();
        }

        internal static Point Add(Point p, Vector v, double s) { return new Point(p.X + v.X * s, p.Y + v.Y * s, p.Z + v.Z * s); }
    }

    public partial class Plane
    {
        public Plane(Point rootPoint, UnitVector normal) { RootPoint = rootPoint; Normal = normal; }

        public Point RootPoint { get; set; }
        public UnitVector Normal { get; set; }
        public SurfaceEvaluator Evaluator { get { return new SurfaceEvaluator(this); } }

        public void GetPlaneData(ref double[] RootPoint, ref double[] Normal)
        {
            RootPoint = Geo.Xyz(this.RootPoint);
            Normal = Geo.Xyz(this.Normal);
        }

        public double DistanceTo(Point Point) { return RootPoint.VectorTo(Point).DotProduct(Normal.AsVector()); }

        /// <summary>Where a line, segment or circle meets the plane (points; empty when none).</summary>
        public ObjectsEnumerator IntersectWithCurve(object Curve, double Tolerance = 0)
        {
            // Only a LineSegment, a Line or a Circle is intersected here, and Tolerance is
            // ignored. An arc, an ellipse or a B-spline gives an empty result, whereas Inventor
            // intersects those curves too.
            var hits = new List<object>();
            Vector n = Normal.AsVector();
            switch (Curve)
            {
                case LineSegment s:
                    {
                        double d0 = DistanceTo(s.StartPoint), d1 = DistanceTo(s.EndPoint);
                        if (d0 * d1 <= 0 && d0 != d1)
                            hits.Add(Geo.Add(s.StartPoint, s.StartPoint.VectorTo(s.EndPoint), d0 / (d0 - d1)));
                        break;
                    }
                case Line l:
                    {
                        double dn = l.Direction.AsVector().DotProduct(n);
                        if (Math.Abs(dn) > 1e-15) hits.Add(Geo.Add(l.RootPoint, l.Direction.AsVector(), -DistanceTo(l.RootPoint) / dn));
                        break;
                    }
                case Circle c:
                    {
                        Geo.Basis(c.Normal.AsVector(), out Vector u, out Vector v);
                        double a = u.DotProduct(n) * c.Radius, b = v.DotProduct(n) * c.Radius, d = DistanceTo(c.Center);
                        double r = Math.Sqrt(a * a + b * b);
                        if (r > 1e-15 && Math.Abs(d) <= r)
                        {
                            double phi = Math.Atan2(b, a), acos = Math.Acos(-d / r);
                            foreach (double t in acos < 1e-12 ? new[] { phi } : new[] { phi + acos, phi - acos })
                                hits.Add(new Point(c.Center.X + c.Radius * (u.X * Math.Cos(t) + v.X * Math.Sin(t)),
                                                   c.Center.Y + c.Radius * (u.Y * Math.Cos(t) + v.Y * Math.Sin(t)),
                                                   c.Center.Z + c.Radius * (u.Z * Math.Cos(t) + v.Z * Math.Sin(t))));
                        }
                        break;
                    }
            }
            return new ObjectsEnumerator(hits);
        }
    }

    public partial class Cylinder
    {
        public Cylinder(Point basePoint, UnitVector axisVector, double radius) { BasePoint = basePoint; AxisVector = axisVector; Radius = radius; }

        public Point BasePoint { get; set; }
        public UnitVector AxisVector { get; set; }
        public double Radius { get; set; }
        public SurfaceEvaluator Evaluator { get { return new SurfaceEvaluator(this); } }

        public void GetCylinderData(ref double[] BasePoint, ref double[] AxisVector, out double Radius)
        {
            BasePoint = Geo.Xyz(this.BasePoint);
            AxisVector = Geo.Xyz(this.AxisVector);
            Radius = this.Radius;
        }
    }

    public partial class Cone
    {
        public Cone(Point basePoint, UnitVector axisVector, double radius, double halfAngle, bool isExpanding = true)
        {
            BasePoint = basePoint; AxisVector = axisVector; Radius = radius; HalfAngle = halfAngle; IsExpanding = isExpanding;
        }

        public Point BasePoint { get; set; }
        public UnitVector AxisVector { get; set; }
        public double Radius { get; set; }
        public double HalfAngle { get; set; }
        public bool IsExpanding { get; set; }
        public SurfaceEvaluator Evaluator { get { return new SurfaceEvaluator(this); } }

        public void GetConeData(ref double[] BasePoint, ref double[] AxisVector, out double Radius, out double HalfAngle, out bool IsExpanding)
        {
            BasePoint = Geo.Xyz(this.BasePoint);
            AxisVector = Geo.Xyz(this.AxisVector);
            Radius = this.Radius;
            HalfAngle = this.HalfAngle;
            IsExpanding = this.IsExpanding;
        }
    }

    public partial class Sphere
    {
        public Sphere(Point centerPoint, double radius) { CenterPoint = centerPoint; Radius = radius; }

        public Point CenterPoint { get; set; }
        public double Radius { get; set; }
        public SurfaceEvaluator Evaluator { get { return new SurfaceEvaluator(this); } }

        public void GetSphereData(ref double[] CenterPoint, out double Radius)
        {
            CenterPoint = Geo.Xyz(this.CenterPoint);
            Radius = this.Radius;
        }
    }

    public partial class Torus
    {
        public Torus(Point centerPoint, UnitVector axisVector, double majorRadius, double minorRadius)
        {
            CenterPoint = centerPoint; AxisVector = axisVector; MajorRadius = majorRadius; MinorRadius = minorRadius;
        }

        public Point CenterPoint { get; set; }
        public UnitVector AxisVector { get; set; }
        public double MajorRadius { get; set; }
        public double MinorRadius { get; set; }
        public SurfaceEvaluator Evaluator { get { return new SurfaceEvaluator(this); } }

        public void GetTorusData(ref double[] CenterPoint, ref double[] AxisVector, out double MajorRadius, out double MinorRadius)
        {
            CenterPoint = Geo.Xyz(this.CenterPoint);
            AxisVector = Geo.Xyz(this.AxisVector);
            MajorRadius = this.MajorRadius;
            MinorRadius = this.MinorRadius;
        }
    }

    public partial class EllipticalCylinder
    {
        public EllipticalCylinder(Point basePoint, UnitVector axisVector, Vector majorAxis, double minorMajorRatio)
        {
            BasePoint = basePoint; AxisVector = axisVector; MajorAxis = majorAxis; MinorMajorRatio = minorMajorRatio;
        }

        public Point BasePoint { get; set; }
        public UnitVector AxisVector { get; set; }
        public Vector MajorAxis { get; set; }
        public double MinorMajorRatio { get; set; }
        public SurfaceEvaluator Evaluator { get { return new SurfaceEvaluator(this); } }

        public void GetEllipticalCylinderData(ref double[] BasePoint, ref double[] AxisVector, ref double[] MajorAxis, out double MinorMajorRatio)
        {
            BasePoint = Geo.Xyz(this.BasePoint);
            AxisVector = Geo.Xyz(this.AxisVector);
            MajorAxis = Geo.Xyz(this.MajorAxis);
            MinorMajorRatio = this.MinorMajorRatio;
        }
    }

    public partial class EllipticalCone
    {
        public EllipticalCone(Point basePoint, UnitVector axisVector, Vector majorAxis, double minorMajorRatio, double halfAngle, bool isExpanding)
        {
            BasePoint = basePoint; AxisVector = axisVector; MajorAxis = majorAxis; MinorMajorRatio = minorMajorRatio; HalfAngle = halfAngle; IsExpanding = isExpanding;
        }

        public Point BasePoint { get; set; }
        public UnitVector AxisVector { get; set; }
        public Vector MajorAxis { get; set; }
        public double MinorMajorRatio { get; set; }
        public double HalfAngle { get; set; }
        public bool IsExpanding { get; set; }
        public SurfaceEvaluator Evaluator { get { return new SurfaceEvaluator(this); } }

        public void GetEllipticalConeData(ref double[] BasePoint, ref double[] AxisVector, ref double[] MajorAxis, out double MinorMajorRatio, out double HalfAngle, out bool IsExpanding)
        {
            BasePoint = Geo.Xyz(this.BasePoint);
            AxisVector = Geo.Xyz(this.AxisVector);
            MajorAxis = Geo.Xyz(this.MajorAxis);
            MinorMajorRatio = this.MinorMajorRatio;
            HalfAngle = this.HalfAngle;
            IsExpanding = this.IsExpanding;
        }
    }

    /// <summary>A B-spline surface: its poles, knots and weights (kept, not evaluated).</summary>
    public partial class BSplineSurface
    {
        public double[] Poles { get; set; } = new double[0];
        public double[] KnotsU { get; set; } = new double[0];
        public double[] KnotsV { get; set; } = new double[0];
        public double[] Weights { get; set; } = new double[0];
        public SurfaceEvaluator Evaluator { get { return new SurfaceEvaluator(this); } }

        public void GetBSplineData(ref double[] Poles, ref double[] KnotsU, ref double[] KnotsV, ref double[] Weights)
        {
            Poles = (double[])this.Poles.Clone();
            KnotsU = (double[])this.KnotsU.Clone();
            KnotsV = (double[])this.KnotsV.Clone();
            Weights = (double[])this.Weights.Clone();
        }
    }

    /// <summary>A B-spline curve: its poles, knots and weights; evaluated as the polyline of its poles.</summary>
    public partial class BSplineCurve
    {
        public int Order { get; set; } = 4;
        public double[] Poles { get; set; } = new double[0];
        public double[] Knots { get; set; } = new double[0];
        public double[] Weights { get; set; } = new double[0];
        public bool IsPeriodic { get; set; }
        public CurveEvaluator Evaluator { get { return new CurveEvaluator(this); } }

        public void GetBSplineData(ref double[] Poles, ref double[] Knots, ref double[] Weights)
        {
            Poles = (double[])this.Poles.Clone();
            Knots = (double[])this.Knots.Clone();
            Weights = (double[])this.Weights.Clone();
        }

        public void GetBSplineInfo(out int Order, out int NumPoles, out int NumKnots, out bool IsRational, out bool IsPeriodic, out bool IsClosed, out bool IsPlanar, ref double[] PlaneVector)
        {
            // IsPlanar is always false and PlaneVector stays all zeros, and IsClosed only compares
            // the first pole with the last. Inventor works all three out from the curve itself.
            Order = this.Order;
            NumPoles = Poles.Length / 3;
            NumKnots = Knots.Length;
            IsRational = Weights.Length > 0 && Weights.Any(w => Math.Abs(w - 1) > 1e-12);
            IsPeriodic = this.IsPeriodic;
            IsClosed = NumPoles > 1 && Math.Abs(Poles[0] - Poles[Poles.Length - 3]) < 1e-9 && Math.Abs(Poles[1] - Poles[Poles.Length - 2]) < 1e-9 && Math.Abs(Poles[2] - Poles[Poles.Length - 1]) < 1e-9;
            IsPlanar = false;
            PlaneVector = new double[3];
        }

        internal Point[] PolePoints
        {
            get
            {
                var pts = new Point[Poles.Length / 3];
                for (int i = 0; i < pts.Length; i++) pts[i] = new Point(Poles[3 * i], Poles[3 * i + 1], Poles[3 * i + 2]);
                return pts;
            }
        }
    }

    public partial class BSplineCurve2d
    {
        public double[] Poles { get; set; } = new double[0];
        public double[] Knots { get; set; } = new double[0];
        public double[] Weights { get; set; } = new double[0];

        public void GetBSplineData(ref double[] Poles, ref double[] Knots, ref double[] Weights)
        {
            Poles = (double[])this.Poles.Clone();
            Knots = (double[])this.Knots.Clone();
            Weights = (double[])this.Weights.Clone();
        }

        internal Point2d[] PolePoints
        {
            get
            {
                var pts = new Point2d[Poles.Length / 2];
                for (int i = 0; i < pts.Length; i++) pts[i] = new Point2d(Poles[2 * i], Poles[2 * i + 1]);
                return pts;
            }
        }
    }

    public partial class Circle
    {
        public Circle(Point center, UnitVector normal, double radius) { Center = center; Normal = normal; Radius = radius; }

        public Point Center { get; set; }
        public UnitVector Normal { get; set; }
        public double Radius { get; set; }
        public CurveEvaluator Evaluator { get { return new CurveEvaluator(this); } }

        public void GetCircleData(ref double[] Center, ref double[] AxisVector, out double Radius)
        {
            Center = Geo.Xyz(this.Center);
            AxisVector = Geo.Xyz(Normal);
            Radius = this.Radius;
        }
    }

    public partial class Arc3d
    {
        public Arc3d(Point center, UnitVector normal, UnitVector referenceVector, double radius, double startAngle, double sweepAngle)
        {
            Center = center; Normal = normal; ReferenceVector = referenceVector; Radius = radius; StartAngle = startAngle; SweepAngle = sweepAngle;
        }

        public Point Center { get; set; }
        public UnitVector Normal { get; set; }
        public UnitVector ReferenceVector { get; set; }
        public double Radius { get; set; }
        public double StartAngle { get; set; }
        public double SweepAngle { get; set; }
        public CurveEvaluator Evaluator { get { return new CurveEvaluator(this); } }

        internal Point At(double angle)
        {
            Vector u = ReferenceVector.AsVector(), v = Normal.AsVector().CrossProduct(u);
            return new Point(Center.X + Radius * (u.X * Math.Cos(angle) + v.X * Math.Sin(angle)),
                             Center.Y + Radius * (u.Y * Math.Cos(angle) + v.Y * Math.Sin(angle)),
                             Center.Z + Radius * (u.Z * Math.Cos(angle) + v.Z * Math.Sin(angle)));
        }

        public Point StartPoint { get { return At(StartAngle); } }
        public Point EndPoint { get { return At(StartAngle + SweepAngle); } }

        public void GetArcData(ref double[] Center, ref double[] AxisVector, ref double[] ReferenceVector, out double Radius, out double StartAngle, out double SweepAngle)
        {
            Center = Geo.Xyz(this.Center);
            AxisVector = Geo.Xyz(Normal);
            ReferenceVector = Geo.Xyz(this.ReferenceVector);
            Radius = this.Radius;
            StartAngle = this.StartAngle;
            SweepAngle = this.SweepAngle;
        }
    }

    public partial class Line
    {
        public Line(Point rootPoint, UnitVector direction) { RootPoint = rootPoint; Direction = direction; }

        public Point RootPoint { get; set; }
        public UnitVector Direction { get; set; }
        public CurveEvaluator Evaluator { get { return new CurveEvaluator(this); } }

        public void GetLineData(ref double[] RootPoint, ref double[] Direction)
        {
            RootPoint = Geo.Xyz(this.RootPoint);
            Direction = Geo.Xyz(this.Direction);
        }
    }

    public partial class LineSegment
    {
        public LineSegment(Point startPoint, Point endPoint) { StartPoint = startPoint; EndPoint = endPoint; }

        public Point StartPoint { get; set; }
        public Point EndPoint { get; set; }
        public UnitVector Direction { get { return StartPoint.VectorTo(EndPoint).AsUnitVector(); } }
        public CurveEvaluator Evaluator { get { return new CurveEvaluator(this); } }

        public void GetLineSegmentData(ref double[] StartPoint, ref double[] EndPoint)
        {
            StartPoint = Geo.Xyz(this.StartPoint);
            EndPoint = Geo.Xyz(this.EndPoint);
        }
    }

    public partial class EllipseFull
    {
        public EllipseFull(Point center, UnitVector normal, Vector majorAxisVector, double minorMajorRatio)
        {
            Center = center; Normal = normal; MajorAxisVector = majorAxisVector; MinorMajorRatio = minorMajorRatio;
        }

        public Point Center { get; set; }
        public UnitVector Normal { get; set; }
        public Vector MajorAxisVector { get; set; }
        public double MinorMajorRatio { get; set; }
        public CurveEvaluator Evaluator { get { return new CurveEvaluator(this); } }

        public void GetEllipseFullData(ref double[] Center, ref double[] AxisVector, ref double[] MajorAxisVector, out double MinorMajorRatio)
        {
            Center = Geo.Xyz(this.Center);
            AxisVector = Geo.Xyz(Normal);
            MajorAxisVector = Geo.Xyz(this.MajorAxisVector);
            MinorMajorRatio = this.MinorMajorRatio;
        }
    }

    public partial class EllipticalArc
    {
        public EllipticalArc(Point center, UnitVector majorAxis, UnitVector minorAxis, double majorRadius, double minorRadius, double startAngle, double sweepAngle)
        {
            Center = center; MajorAxis = majorAxis; MinorAxis = minorAxis; MajorRadius = majorRadius; MinorRadius = minorRadius; StartAngle = startAngle; SweepAngle = sweepAngle;
        }

        public Point Center { get; set; }
        public UnitVector MajorAxis { get; set; }
        public UnitVector MinorAxis { get; set; }
        public double MajorRadius { get; set; }
        public double MinorRadius { get; set; }
        public double StartAngle { get; set; }
        public double SweepAngle { get; set; }
        public CurveEvaluator Evaluator { get { return new CurveEvaluator(this); } }

        internal Point At(double a)
        {
            return new Point(Center.X + MajorRadius * Math.Cos(a) * MajorAxis.X + MinorRadius * Math.Sin(a) * MinorAxis.X,
                             Center.Y + MajorRadius * Math.Cos(a) * MajorAxis.Y + MinorRadius * Math.Sin(a) * MinorAxis.Y,
                             Center.Z + MajorRadius * Math.Cos(a) * MajorAxis.Z + MinorRadius * Math.Sin(a) * MinorAxis.Z);
        }

        public Point StartPoint { get { return At(StartAngle); } }
        public Point EndPoint { get { return At(StartAngle + SweepAngle); } }

        public void GetEllipticalArcData(ref double[] Center, ref double[] MajorAxis, ref double[] MinorAxis, out double MajorRadius, out double MinorRadius, out double StartAngle, out double SweepAngle)
        {
            Center = Geo.Xyz(this.Center);
            MajorAxis = Geo.Xyz(this.MajorAxis);
            MinorAxis = Geo.Xyz(this.MinorAxis);
            MajorRadius = this.MajorRadius;
            MinorRadius = this.MinorRadius;
            StartAngle = this.StartAngle;
            SweepAngle = this.SweepAngle;
        }
    }

    public partial class Polyline3d
    {
        internal readonly List<Point> points = new List<Point>();

        public int PointCount { get { return points.Count; } }

        public void GetPoints(out double[] Points)
        {
            Points = points.SelectMany(Geo.Xyz).ToArray();
        }
    }

    public partial class Line2d
    {
        public Line2d(Point2d rootPoint, UnitVector2d direction) { RootPoint = rootPoint; Direction = direction; }

        public Point2d RootPoint { get; set; }
        public UnitVector2d Direction { get; set; }

        /// <summary>Where the line meets a circle, an arc, another line or a spline (points; null when none).</summary>
        public ObjectsEnumerator IntersectWithCurve(object Curve, double Tolerance = 0)
        {
            // Tolerance is ignored, and a LineSegment2d or any type not tested below gives null. A
            // B-spline is cut as the polyline of its poles, not as the true curve Inventor
            // intersects, so hits on a curved spline land on its control polygon.
            var hits = new List<object>();
            double px = RootPoint.X, py = RootPoint.Y, dx = Direction.X, dy = Direction.Y;
            Point2d center = null;
            double radius = 0;
            if (Curve is Circle2d c) { center = c.Center; radius = c.Radius; }
            else if (Curve is Arc2d a) { center = a.Center; radius = a.Radius; }
            if (center != null)
            {
                double fx = px - center.X, fy = py - center.Y;
                double b = fx * dx + fy * dy, cc = fx * fx + fy * fy - radius * radius, disc = b * b - cc;
                if (disc >= 0)
                {
                    double s = Math.Sqrt(disc);
                    foreach (double t in s < 1e-15 ? new[] { -b } : new[] { -b - s, -b + s })
                    {
                        var p = new Point2d(px + t * dx, py + t * dy);
                        if (Curve is Arc2d arc && !arc.Contains(p)) continue;
                        hits.Add(p);
                    }
                }
            }
            else if (Curve is Line2d l)
            {
                double den = dx * l.Direction.Y - dy * l.Direction.X;
                if (Math.Abs(den) > 1e-15)
                {
                    double t = ((l.RootPoint.X - px) * l.Direction.Y - (l.RootPoint.Y - py) * l.Direction.X) / den;
                    hits.Add(new Point2d(px + t * dx, py + t * dy));
                }
            }
            else if (Curve is BSplineCurve2d spline)
            {
                // the spline as the polyline through its points, hits in the curve's order
                Point2d[] pts = spline.PolePoints;
                for (int i = 0; i + 1 < pts.Length; i++)
                {
                    double ex = pts[i + 1].X - pts[i].X, ey = pts[i + 1].Y - pts[i].Y, den = dx * ey - dy * ex;
                    if (Math.Abs(den) < 1e-15) continue;
                    double u = ((pts[i].X - px) * dy - (pts[i].Y - py) * dx) / den;
                    if (u < 0 || u > 1 || (u == 0 && i > 0)) continue;
                    hits.Add(new Point2d(pts[i].X + u * ex, pts[i].Y + u * ey));
                }
            }
            return hits.Count == 0 ? null : new ObjectsEnumerator(hits);
        }
    }

    public partial class Circle2d
    {
        public Circle2d(Point2d center, double radius) { Center = center; Radius = radius; }

        public Point2d Center { get; set; }
        public double Radius { get; set; }
    }

    public partial class Arc2d
    {
        public Arc2d(Point2d center, double radius, double startAngle, double sweepAngle) { Center = center; Radius = radius; StartAngle = startAngle; SweepAngle = sweepAngle; }

        public Point2d Center { get; set; }
        public double Radius { get; set; }
        public double StartAngle { get; set; }
        public double SweepAngle { get; set; }

        public Point2d StartPoint { get { return new Point2d(Center.X + Radius * Math.Cos(StartAngle), Center.Y + Radius * Math.Sin(StartAngle)); } }
        public Point2d EndPoint { get { return new Point2d(Center.X + Radius * Math.Cos(StartAngle + SweepAngle), Center.Y + Radius * Math.Sin(StartAngle + SweepAngle)); } }

        internal bool Contains(Point2d p)
        {
            double a = Math.Atan2(p.Y - Center.Y, p.X - Center.X) - StartAngle;
            double sweep = Math.Abs(SweepAngle), sign = Math.Sign(SweepAngle == 0 ? 1 : SweepAngle);
            a = sign * a;
            a = a - 2 * Math.PI * Math.Floor(a / (2 * Math.PI));
            return a <= sweep + 1e-12;
        }

        public void GetArcData(ref double[] Center, out double Radius, out double StartAngle, out double SweepAngle)
        {
            Center = new[] { this.Center.X, this.Center.Y };
            Radius = this.Radius;
            StartAngle = this.StartAngle;
            SweepAngle = this.SweepAngle;
        }
    }

    public partial class LineSegment2d
    {
        public LineSegment2d(Point2d startPoint, Point2d endPoint) { StartPoint = startPoint; EndPoint = endPoint; }

        public Point2d StartPoint { get; set; }
        public Point2d EndPoint { get; set; }
    }

    /// <summary>Transforms geometry by an occurrence's matrix (what a proxy's Geometry gives).</summary>
    internal static class GeometryTransform
    {
        private static Point P(Point p, Matrix m) { Point c = p.Copy(); c.TransformBy(m); return c; }
        private static Vector V(Vector v, Matrix m) { Vector c = v.Copy(); c.TransformBy(m); return c; }
        private static UnitVector U(UnitVector v, Matrix m) { UnitVector c = v.Copy(); c.TransformBy(m); return c; }

        internal static object Transformed(object g, Matrix m)
        {
            switch (g)
            {
                case null: return null;
                case Plane p: return new Plane(P(p.RootPoint, m), U(p.Normal, m));
                case Cylinder c: return new Cylinder(P(c.BasePoint, m), U(c.AxisVector, m), c.Radius);
                case Cone c: return new Cone(P(c.BasePoint, m), U(c.AxisVector, m), c.Radius, c.HalfAngle, c.IsExpanding);
                case Sphere s: return new Sphere(P(s.CenterPoint, m), s.Radius);
                case Torus t: return new Torus(P(t.CenterPoint, m), U(t.AxisVector, m), t.MajorRadius, t.MinorRadius);
                case EllipticalCylinder e: return new EllipticalCylinder(P(e.BasePoint, m), U(e.AxisVector, m), V(e.MajorAxis, m), e.MinorMajorRatio);
                case EllipticalCone e: return new EllipticalCone(P(e.BasePoint, m), U(e.AxisVector, m), V(e.MajorAxis, m), e.MinorMajorRatio, e.HalfAngle, e.IsExpanding);
                case Circle c: return new Circle(P(c.Center, m), U(c.Normal, m), c.Radius);
                case Arc3d a: return new Arc3d(P(a.Center, m), U(a.Normal, m), U(a.ReferenceVector, m), a.Radius, a.StartAngle, a.SweepAngle);
                case Line l: return new Line(P(l.RootPoint, m), U(l.Direction, m));
                case LineSegment s: return new LineSegment(P(s.StartPoint, m), P(s.EndPoint, m));
                case EllipseFull e: return new EllipseFull(P(e.Center, m), U(e.Normal, m), V(e.MajorAxisVector, m), e.MinorMajorRatio);
                case EllipticalArc e: return new EllipticalArc(P(e.Center, m), U(e.MajorAxis, m), U(e.MinorAxis, m), e.MajorRadius, e.MinorRadius, e.StartAngle, e.SweepAngle);
                case BSplineCurve b:
                    {
                        var poles = (double[])b.Poles.Clone();
                        for (int i = 0; i + 2 < poles.Length; i += 3)
                        {
                            Point q = P(new Point(poles[i], poles[i + 1], poles[i + 2]), m);
                            poles[i] = q.X; poles[i + 1] = q.Y; poles[i + 2] = q.Z;
                        }
                        // Only the poles are moved. The new curve shares the Knots and Weights
                        // arrays with the source curve.
                        return new BSplineCurve { Order = b.Order, Poles = poles, Knots = b.Knots, Weights = b.Weights, IsPeriodic = b.IsPeriodic };
                    }
                // Any type not listed here, such as BSplineSurface or Polyline3d, comes back as
                // the same untransformed object in part space, whereas Inventor's proxy geometry
                // is given in assembly space.
                default: return g;
            }
        }
    }

    /// <summary>Evaluates a face's surface: parameters, points and normals.</summary>
    public partial class SurfaceEvaluator
    {
        private readonly object geometry;
        private readonly Face face;

        internal SurfaceEvaluator(object geometryOrFace)
        {
            face = geometryOrFace as Face;
            geometry = face != null ? face.Geometry : geometryOrFace;
        }

        internal static Point RootOf(object g)
        {
            switch (g)
            {
                case Plane p: return p.RootPoint.Copy();
                case Cylinder c: return Geo.Add(c.BasePoint, PerpendicularOf(c.AxisVector.AsVector()), c.Radius);
                case Cone c: return Geo.Add(c.BasePoint, PerpendicularOf(c.AxisVector.AsVector()), c.Radius);
                case Sphere s: return new Point(s.CenterPoint.X + s.Radius, s.CenterPoint.Y, s.CenterPoint.Z);
                case Torus t: return Geo.Add(t.CenterPoint, PerpendicularOf(t.AxisVector.AsVector()), t.MajorRadius + t.MinorRadius);
                default: return null;
            }
        }

        private static Vector PerpendicularOf(Vector axis)
        {
            Geo.Basis(axis, out Vector u, out Vector v);
            return u;
        }

        /// <summary>Surface point of parameters (u, v).</summary>
        private Point PointAt(double u, double v)
        {
            // Only planes, spheres and cylinders are evaluated by formula. Cones, tori, elliptical
            // surfaces and B-spline surfaces fall back to the face mesh, then to the root point
            // (or a new Point) for every parameter, unlike Inventor, which evaluates each surface
            // type exactly.
            switch (geometry)
            {
                case Plane p:
                    {
                        Geo.Basis(p.Normal.AsVector(), out Vector a, out Vector b);
                        return new Point(p.RootPoint.X + a.X * u + b.X * v, p.RootPoint.Y + a.Y * u + b.Y * v, p.RootPoint.Z + a.Z * u + b.Z * v);
                    }
                case Sphere s:
                    return new Point(s.CenterPoint.X + s.Radius * Math.Cos(v) * Math.Cos(u), s.CenterPoint.Y + s.Radius * Math.Cos(v) * Math.Sin(u), s.CenterPoint.Z + s.Radius * Math.Sin(v));
                case Cylinder c:
                    {
                        Vector n = c.AxisVector.AsVector();
                        Geo.Basis(n, out Vector a, out Vector b);
                        double r = c.Radius;
                        return new Point(c.BasePoint.X + r * (a.X * Math.Cos(u) + b.X * Math.Sin(u)) + n.X * v,
                                         c.BasePoint.Y + r * (a.Y * Math.Cos(u) + b.Y * Math.Sin(u)) + n.Y * v,
                                         c.BasePoint.Z + r * (a.Z * Math.Cos(u) + b.Z * Math.Sin(u)) + n.Z * v);
                    }
                default: return MeshPointAt(u, v) ?? RootOf(geometry) ?? new Point();
            }
        }

        /// <summary>Parameters (u, v) of the point on the surface nearest to p.</summary>
        private void ParamsOf(Point p, out double u, out double v)
        {
            switch (geometry)
            {
                case Plane pl:
                    {
                        Geo.Basis(pl.Normal.AsVector(), out Vector a, out Vector b);
                        Vector d = pl.RootPoint.VectorTo(p);
                        u = d.DotProduct(a); v = d.DotProduct(b); return;
                    }
                case Sphere s:
                    {
                        Vector d = s.CenterPoint.VectorTo(p);
                        u = Math.Atan2(d.Y, d.X); v = Math.Atan2(d.Z, Math.Sqrt(d.X * d.X + d.Y * d.Y)); return;
                    }
                case Cylinder c:
                    {
                        Vector n = c.AxisVector.AsVector();
                        Geo.Basis(n, out Vector a, out Vector b);
                        Vector d = c.BasePoint.VectorTo(p);
                        v = d.DotProduct(n); u = Math.Atan2(d.DotProduct(b), d.DotProduct(a)); return;
                    }
                default: MeshParamsOf(p, out u, out v); return;
            }
        }

        private Vector NormalAt(Point p)
        {
            switch (geometry)
            {
                case Plane pl: return pl.Normal.AsVector();
                case Sphere s: { Vector d = s.CenterPoint.VectorTo(p); d.Normalize(); return d; }
                case Cylinder c:
                    {
                        Vector n = c.AxisVector.AsVector(), d = c.BasePoint.VectorTo(p);
                        Vector radial = d.Copy();
                        Vector along = n.Copy(); along.ScaleBy(d.DotProduct(n));
                        radial.SubtractVector(along);
                        radial.Normalize();
                        return radial;
                    }
                case Cone c:
                    {
                        Vector n = c.AxisVector.AsVector(), d = c.BasePoint.VectorTo(p);
                        Vector along = n.Copy(); along.ScaleBy(d.DotProduct(n));
                        Vector radial = d.Copy(); radial.SubtractVector(along); radial.Normalize();
                        Vector axial = n.Copy(); axial.ScaleBy(-Math.Tan(c.HalfAngle) * (c.IsExpanding ? 1 : -1));
                        radial.AddVector(axial); radial.Normalize();
                        return radial;
                    }
                case Torus t:
                    {
                        Vector n = t.AxisVector.AsVector(), d = t.CenterPoint.VectorTo(p);
                        Vector along = n.Copy(); along.ScaleBy(d.DotProduct(n));
                        Vector radial = d.Copy(); radial.SubtractVector(along); radial.Normalize();
                        Point ring = Geo.Add(t.CenterPoint, radial, t.MajorRadius);
                        Vector r = ring.VectorTo(p); r.Normalize(); return r;
                    }
                // Any surface type not matched above, without a mesh normal, gets a fixed +Z
                // normal whatever the point.
                default: return MeshNormalAt(p) ?? new Vector(0, 0, 1);
            }
        }

        internal Point ClosestPoint(Point p)
        {
            ParamsOf(p, out double u, out double v);
            return PointAt(u, v);
        }

        public Box RangeBox
        {
            get
            {
                double[] c = null;
                if (face != null) face.CalculateFacets(0, out int vc, out int fc, out c, out double[] nn, out int[] idx);
                if (c != null && c.Length >= 3)
                {
                    var box = new Box(new Point(c[0], c[1], c[2]), new Point(c[0], c[1], c[2]));
                    for (int i = 3; i + 2 < c.Length; i += 3) box.Extend(new Point(c[i], c[i + 1], c[i + 2]));
                    return box;
                }
                // Without facets, every surface but a sphere gets a box of zero size around one
                // point, not the surface's extent as in Inventor.
                switch (geometry)
                {
                    case Sphere s: return new Box(new Point(s.CenterPoint.X - s.Radius, s.CenterPoint.Y - s.Radius, s.CenterPoint.Z - s.Radius), new Point(s.CenterPoint.X + s.Radius, s.CenterPoint.Y + s.Radius, s.CenterPoint.Z + s.Radius));
                    default:
                        Point r = face != null ? face.PointOnFace : RootOf(geometry) ?? new Point();
                        return new Box(r.Copy(), r.Copy());
                }
            }
        }

        public Box2d ParamRangeRect
        {
            get
            {
                Box2d range = MeshParamRange();
                if (range != null) return range;
                switch (geometry)
                {
                    case Sphere _: return new Box2d(new Point2d(-Math.PI, -Math.PI / 2), new Point2d(Math.PI, Math.PI / 2));
                    // Without a mesh range, a sphere gets longitude -π..π and latitude -π/2..π/2,
                    // and every other surface gets a fixed -1..1 square instead of its real
                    // parameter range.
                    default: return new Box2d(new Point2d(-1, -1), new Point2d(1, 1));
                }
            }
        }

        public void GetNormalAtPoint(ref double[] Points, ref double[] Normals)
        {
            int n = Points.Length / 3;
            Normals = new double[n * 3];
            bool reversed = face != null && face.IsParamReversed;
            for (int i = 0; i < n; i++)
            {
                Vector v = NormalAt(new Point(Points[3 * i], Points[3 * i + 1], Points[3 * i + 2]));
                if (reversed) v.ScaleBy(-1);
                Normals[3 * i] = v.X; Normals[3 * i + 1] = v.Y; Normals[3 * i + 2] = v.Z;
            }
        }

        public void GetNormal(ref double[] Params, ref double[] Normals)
        {
            int n = Params.Length / 2;
            Normals = new double[n * 3];
            bool reversed = face != null && face.IsParamReversed;
            for (int i = 0; i < n; i++)
            {
                Vector v = NormalAt(PointAt(Params[2 * i], Params[2 * i + 1]));
                if (reversed) v.ScaleBy(-1);
                Normals[3 * i] = v.X; Normals[3 * i + 1] = v.Y; Normals[3 * i + 2] = v.Z;
            }
        }

        public void GetPointAtParam(ref double[] Params, ref double[] Points)
        {
            int n = Params.Length / 2;
            Points = new double[n * 3];
            for (int i = 0; i < n; i++)
            {
                Point p = PointAt(Params[2 * i], Params[2 * i + 1]);
                Points[3 * i] = p.X; Points[3 * i + 1] = p.Y; Points[3 * i + 2] = p.Z;
            }
        }

        public void GetParamAtPoint(ref double[] Points, ref double[] GuessParams, ref double[] MaxDeviations, ref double[] Params, ref SolutionNatureEnum[] SolutionNatures)
        {
            // GuessParams is ignored and each nature is set to kUnknownSolution. The parameters
            // come from a direct projection for planes, spheres and cylinders and from the mesh
            // otherwise, and MaxDeviations is written back as the distance to the evaluated point.
            int n = Points.Length / 3;
            var result = new double[n * 2];
            var deviations = new double[n];
            var natures = new SolutionNatureEnum[n];
            for (int i = 0; i < n; i++)
            {
                var p = new Point(Points[3 * i], Points[3 * i + 1], Points[3 * i + 2]);
                ParamsOf(p, out double u, out double v);
                result[2 * i] = u; result[2 * i + 1] = v;
                deviations[i] = PointAt(u, v).DistanceTo(p);
                natures[i] = SolutionNatureEnum.kUnknownSolution;
            }
            Params = result;
            MaxDeviations = deviations;
            SolutionNatures = natures;
        }
    }

    /// <summary>Evaluates a curve over its parameter (lines: length; circles/arcs: angle; polylines/B-splines: pole index).</summary>
    public partial class CurveEvaluator
    {
        private readonly object curve;

        internal CurveEvaluator(object curve)
        {
            this.curve = curve;
        }

        private Point[] PolyPoints
        {
            get
            {
                if (curve is Polyline3d pl) return pl.points.ToArray();
                if (curve is BSplineCurve b) return b.PolePoints;
                return null;
            }
        }

        public void GetParamExtents(out double MinParam, out double MaxParam)
        {
            switch (curve)
            {
                case LineSegment s: MinParam = 0; MaxParam = s.StartPoint.DistanceTo(s.EndPoint); return;
                case Circle _: case EllipseFull _: MinParam = 0; MaxParam = 2 * Math.PI; return;
                case Arc3d a: MinParam = a.StartAngle; MaxParam = a.StartAngle + a.SweepAngle; return;
                case EllipticalArc e: MinParam = e.StartAngle; MaxParam = e.StartAngle + e.SweepAngle; return;
                default:
                    Point[] pts = PolyPoints;
                    // A polyline or B-spline gets the range 0 to the pole count minus one, so 5
                    // poles give 0..4. For a B-spline this is not its knot range as in Inventor.
                    // An infinite Line also ends up here and gets 0..0.
                    MinParam = 0; MaxParam = pts == null || pts.Length < 2 ? 0 : pts.Length - 1; return;
            }
        }

        internal Point PointAt(double t)
        {
            switch (curve)
            {
                case LineSegment s: return Geo.Add(s.StartPoint, s.Direction.AsVector(), t);
                case Line l: return Geo.Add(l.RootPoint, l.Direction.AsVector(), t);
                case Circle c:
                    {
                        Geo.Basis(c.Normal.AsVector(), out Vector u, out Vector v);
                        return new Arc3d(c.Center, c.Normal, u.AsUnitVector(), c.Radius, 0, 2 * Math.PI).At(t);
                    }
                case Arc3d a: return a.At(t);
                case EllipticalArc e: return e.At(t);
                case EllipseFull e:
                    {
                        Vector major = e.MajorAxisVector.Copy();
                        double r = major.Length;
                        Vector minor = e.Normal.AsVector().CrossProduct(major); minor.Normalize();
                        return new EllipticalArc(e.Center, major.AsUnitVector(), minor.AsUnitVector(), r, r * e.MinorMajorRatio, 0, 2 * Math.PI).At(t);
                    }
                default:
                    {
                        Point[] pts = PolyPoints;
                        if (pts == null || pts.Length == 0) return new Point();
                        if (pts.Length == 1) return pts[0].Copy();
                        int i = Math.Max(0, Math.Min(pts.Length - 2, (int)Math.Floor(t)));
                        double f = t - i;
                        // A polyline is interpolated linearly between vertices, with t = 2.5
                        // giving the midpoint of the third segment.
                        if (!(curve is BSplineCurve)) return Geo.Add(pts[i], pts[i].VectorTo(pts[i + 1]), f);
                        // a spline runs smoothly through its points (Catmull-Rom, the ends mirrored)
                        Point p1 = pts[i], p2 = pts[i + 1];
                        // A B-spline is drawn as a Catmull-Rom curve through its poles, with the
                        // end poles mirrored to make the missing neighbours. It therefore passes
                        // through every pole, unlike the true B-spline Inventor evaluates, which
                        // generally passes only near its inner poles.
                        Point p0 = i > 0 ? pts[i - 1] : Geo.Add(p1, p2.VectorTo(p1), 1), p3 = i + 2 < pts.Length ? pts[i + 2] : Geo.Add(p2, p1.VectorTo(p2), 1);
                        Func<double, double, double, double, double> cr = (a, b, c, d) => 0.5 * (2 * b + (c - a) * f + (2 * a - 5 * b + 4 * c - d) * f * f + (3 * b - a - 3 * c + d) * f * f * f);
                        return new Point(cr(p0.X, p1.X, p2.X, p3.X), cr(p0.Y, p1.Y, p2.Y, p3.Y), cr(p0.Z, p1.Z, p2.Z, p3.Z));
                    }
            }
        }

        private double ParamOf(Point p)
        {
            switch (curve)
            {
                case LineSegment s: return s.StartPoint.VectorTo(p).DotProduct(s.Direction.AsVector());
                case Line l: return l.RootPoint.VectorTo(p).DotProduct(l.Direction.AsVector());
                case Arc3d a:
                    {
                        Vector u = a.ReferenceVector.AsVector(), v = a.Normal.AsVector().CrossProduct(u), d = a.Center.VectorTo(p);
                        return Math.Atan2(d.DotProduct(v), d.DotProduct(u));
                    }
                case Circle c:
                    {
                        Geo.Basis(c.Normal.AsVector(), out Vector u, out Vector v);
                        Vector d = c.Center.VectorTo(p);
                        double t = Math.Atan2(d.DotProduct(v), d.DotProduct(u));
                        return t < 0 ? t + 2 * Math.PI : t;
                    }
                default:
                    {
                        // Ellipses, polylines and splines are located by testing 201 evenly spaced
                        // parameters, so the result is only as fine as one two-hundredth of the
                        // range, not an exact projection.
                        GetParamExtents(out double a0, out double a1);
                        double best = a0, bestD = double.MaxValue;
                        for (int i = 0; i <= 200; i++)
                        {
                            double t = a0 + (a1 - a0) * i / 200.0, d = PointAt(t).DistanceTo(p);
                            if (d < bestD) { bestD = d; best = t; }
                        }
                        return best;
                    }
            }
        }

        public void GetPointAtParam(ref double[] Params, ref double[] Points)
        {
            Points = new double[Params.Length * 3];
            for (int i = 0; i < Params.Length; i++)
            {
                Point p = PointAt(Params[i]);
                Points[3 * i] = p.X; Points[3 * i + 1] = p.Y; Points[3 * i + 2] = p.Z;
            }
        }

        public void GetParamAtPoint(ref double[] Points, ref double[] GuessParams, ref double[] MaxDeviations, ref double[] Params, ref SolutionNatureEnum[] SolutionNatures)
        {
            // GuessParams is ignored, and SolutionNatures is filled with default values only, not
            // set to any nature.
            int n = Points.Length / 3;
            Params = new double[n];
            MaxDeviations = new double[n];
            SolutionNatures = new SolutionNatureEnum[n];
            for (int i = 0; i < n; i++)
            {
                var p = new Point(Points[3 * i], Points[3 * i + 1], Points[3 * i + 2]);
                Params[i] = ParamOf(p);
                MaxDeviations[i] = PointAt(Params[i]).DistanceTo(p);
            }
        }

        public void GetEndPoints(ref double[] StartPoint, ref double[] EndPoint)
        {
            GetParamExtents(out double a, out double b);
            StartPoint = Geo.Xyz(PointAt(a));
            EndPoint = Geo.Xyz(PointAt(b));
        }

        private double LengthBetween(double a, double b)
        {
            switch (curve)
            {
                case LineSegment _: case Line _: return Math.Abs(b - a);
                case Circle c: return Math.Abs(b - a) * c.Radius;
                case Arc3d arc: return Math.Abs(b - a) * arc.Radius;
                // Ellipses, polylines and splines are measured as the sum of 200 chords. This
                // cannot exceed the true length and falls short of it on curved or cornered
                // stretches, whereas Inventor returns the curve's actual length.
                default:
                    {
                        double len = 0;
                        Point prev = PointAt(a);
                        for (int i = 1; i <= 200; i++)
                        {
                            Point q = PointAt(a + (b - a) * i / 200.0);
                            len += prev.DistanceTo(q);
                            prev = q;
                        }
                        return len;
                    }
            }
        }

        public void GetLengthAtParam(double FromParam, double ToParam, out double Length)
        {
            Length = LengthBetween(FromParam, ToParam);
        }

        public void GetParamAtLength(double FromParam, double Length, out double Param)
        {
            switch (curve)
            {
                case LineSegment _: case Line _: Param = FromParam + Length; return;
                case Circle c: Param = FromParam + Length / c.Radius; return;
                case Arc3d a: Param = FromParam + Math.Sign(a.SweepAngle == 0 ? 1 : a.SweepAngle) * Length / a.Radius; return;
                default:
                    {
                        // The parameter is found by 60 bisection steps between FromParam and the
                        // end of the range, each measuring 200 chords. A Length beyond the end
                        // gives a value at the range end.
                        GetParamExtents(out double a0, out double a1);
                        double lo = FromParam, hi = a1;
                        for (int i = 0; i < 60; i++)
                        {
                            double mid = (lo + hi) / 2;
                            if (LengthBetween(FromParam, mid) < Length) lo = mid; else hi = mid;
                        }
                        Param = (lo + hi) / 2;
                        return;
                    }
            }
        }

        /// <summary>Tangents and curvature vectors at the parameters (by finite differences).</summary>
        public void GetCurvature(ref double[] Params, ref double[] Directions, ref double[] Curvatures)
        {
            // Tangent and curvature come from central differences with step h = 1e-4 in the
            // parameter, so they are approximate even for a circle. Directions holds unit
            // tangents, and a zero speed gives curvature 0.
            Directions = new double[Params.Length * 3];
            Curvatures = new double[Params.Length];
            const double h = 1e-4;
            for (int i = 0; i < Params.Length; i++)
            {
                Point a = PointAt(Params[i] - h), m = PointAt(Params[i]), b = PointAt(Params[i] + h);
                Vector d1 = a.VectorTo(b); d1.ScaleBy(1 / (2 * h));
                Vector d2 = new Vector(a.X - 2 * m.X + b.X, a.Y - 2 * m.Y + b.Y, a.Z - 2 * m.Z + b.Z); d2.ScaleBy(1 / (h * h));
                double speed = d1.Length;
                Curvatures[i] = speed < 1e-15 ? 0 : d1.CrossProduct(d2).Length / (speed * speed * speed);
                d1.Normalize();
                Directions[3 * i] = d1.X; Directions[3 * i + 1] = d1.Y; Directions[3 * i + 2] = d1.Z;
            }
        }

        public void GetTangent(ref double[] Params, ref double[] Tangents)
        {
            double[] k = null;
            GetCurvature(ref Params, ref Tangents, ref k);
        }
    }

    public partial class TransientGeometry
    {
        public Line2d CreateLine2d(Point2d RootPoint, UnitVector2d Direction) { return new Line2d(RootPoint.Copy(), Direction); }

        public LineSegment2d CreateLineSegment2d(Point2d StartPoint, Point2d EndPoint) { return new LineSegment2d(StartPoint.Copy(), EndPoint.Copy()); }

        public Circle2d CreateCircle2d(Point2d Center, double Radius) { return new Circle2d(Center.Copy(), Radius); }

        public Arc2d CreateArc2d(Point2d Center, double Radius, double StartAngle, double SweepAngle) { return new Arc2d(Center.Copy(), Radius, StartAngle, SweepAngle); }

        public Circle CreateCircle(Point Center, UnitVector Normal, double Radius) { return new Circle(Center.Copy(), Normal.Copy(), Radius); }

        public Arc3d CreateArc3d(Point Center, UnitVector Normal, UnitVector ReferenceVector, double Radius, double StartAngle, double SweepAngle)
        {
            return new Arc3d(Center.Copy(), Normal.Copy(), ReferenceVector.Copy(), Radius, StartAngle, SweepAngle);
        }

        public Line CreateLine(Point RootPoint, Vector Direction) { return new Line(RootPoint.Copy(), Direction.AsUnitVector()); }

        public LineSegment CreateLineSegment(Point StartPoint, Point EndPoint) { return new LineSegment(StartPoint.Copy(), EndPoint.Copy()); }

        public Plane CreatePlane(Point RootPoint, Vector Normal) { return new Plane(RootPoint.Copy(), Normal.AsUnitVector()); }

        public Plane CreatePlaneByThreePoints(Point Point1, Point Point2, Point Point3)
        {
            Vector n = Point1.VectorTo(Point2).CrossProduct(Point1.VectorTo(Point3));
            return new Plane(Point1.Copy(), n.AsUnitVector());
        }

        public Cylinder CreateCylinder(Point BasePoint, UnitVector AxisVector, double Radius) { return new Cylinder(BasePoint.Copy(), AxisVector.Copy(), Radius); }

        public Sphere CreateSphere(Point CenterPoint, double Radius) { return new Sphere(CenterPoint.Copy(), Radius); }

        /// <summary>A polyline through points of the curve, spaced so that chords stay within Tolerance.</summary>
        public Polyline3d CreatePolyline3dFromCurve(object Curve, double Tolerance)
        {
            var result = new Polyline3d();
            if (Curve is Polyline3d pl) { result.points.AddRange(pl.points.Select(p => p.Copy())); return result; }
            if (Curve is LineSegment s) { result.points.Add(s.StartPoint.Copy()); result.points.Add(s.EndPoint.Copy()); return result; }
            var eval = new CurveEvaluator(Curve);
            eval.GetParamExtents(out double a, out double b);
            double radius = Curve is Circle c ? c.Radius : Curve is Arc3d arc ? arc.Radius : 0;
            // Tolerance only shapes circles and arcs, with n = ceil(sweep / (2·acos(1 −
            // Tolerance/radius))) clamped to 4..10000. For a full circle of radius 1 and Tolerance
            // 0.01 this gives 6.283/0.283 ≈ 22.2, so 23 segments. Every other curve gets 32
            // segments whatever Tolerance is, unlike Inventor.
            int n = 32;
            if (radius > 0 && Tolerance > 0 && Tolerance < radius)
                n = Math.Max(4, Math.Min(10000, (int)Math.Ceiling(Math.Abs(b - a) / (2 * Math.Acos(1 - Tolerance / radius)))));
            for (int i = 0; i <= n; i++) result.points.Add(eval.PointAt(a + (b - a) * i / n));
            return result;
        }

        /// <summary>Where two planar curves meet (sampled: points where their distance vanishes).</summary>
        public ObjectsEnumerator CurveCurveIntersection(object Curve1, object Curve2, double Tolerance = 1e-6)
        {
            // Hits are found by sampling the first curve in 400 steps and refining each near touch
            // with 60 ternary-search steps on the distance to the second curve. Crossings closer
            // than one step can come back as one point, and the result is null when none is found,
            // whereas Inventor solves the intersection directly.
            var e1 = new CurveEvaluator(Curve1);
            var e2 = new CurveEvaluator(Curve2);
            e1.GetParamExtents(out double a, out double b);
            var hits = new List<object>();
            const int n = 400;
            Func<double, double> dist = t =>
            {
                Point p = e1.PointAt(t);
                double[] pts = Geo.Xyz(p), gp = null, dev = null, prm = null;
                SolutionNatureEnum[] nat = null;
                e2.GetParamAtPoint(ref pts, ref gp, ref dev, ref prm, ref nat);
                return dev[0];
            };
            double prev = dist(a);
            for (int i = 1; i <= n; i++)
            {
                double t0 = a + (b - a) * (i - 1) / n, t1 = a + (b - a) * i / n, d = dist(t1);
                if (d < Math.Max(Tolerance, (b - a) / n) && d <= prev)
                {
                    double lo = t0, hi = Math.Min(b, t1 + (b - a) / n);
                    for (int k = 0; k < 60; k++)
                    {
                        double m1 = lo + (hi - lo) / 3, m2 = hi - (hi - lo) / 3;
                        if (dist(m1) < dist(m2)) hi = m2; else lo = m1;
                    }
                    double tm = (lo + hi) / 2;
                    if (dist(tm) <= Math.Max(Tolerance, 1e-6))
                    {
                        Point p = e1.PointAt(tm);
                        if (!hits.Cast<Point>().Any(h => h.DistanceTo(p) < 1e-6)) hits.Add(p);
                    }
                }
                prev = d;
            }
            return hits.Count == 0 ? null : new ObjectsEnumerator(hits);
        }
    }
}
