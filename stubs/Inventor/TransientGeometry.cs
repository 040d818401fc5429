// Stands in for the CAD system's transient geometry (namespace Inventor): points, vectors, unit
// vectors, 4x4 and 3x3 matrices, boxes and the TransientGeometry factory. Plain value objects with
// the real arithmetic (lengths in cm, as the CAD system's API uses).
using System;

namespace Inventor
{
    public partial class Point
    {
        public Point(double x = 0, double y = 0, double z = 0) { X = x; Y = y; Z = z; }

        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        /// <summary>
        /// This always returns the enum's default value, whereas a real point reports its own point
        /// object type.
        /// </summary>
        public ObjectTypeEnum Type { get { return default(ObjectTypeEnum); } }

        public Point Copy() { return new Point(X, Y, Z); }

        public double DistanceTo(Point Point)
        {
            double dx = Point.X - X, dy = Point.Y - Y, dz = Point.Z - Z;
            return Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        public bool IsEqualTo(Point Point, double Tolerance = 1e-8) { return DistanceTo(Point) <= Tolerance; }

        public Vector VectorTo(Point Point) { return new Vector(Point.X - X, Point.Y - Y, Point.Z - Z); }

        public void TranslateBy(Vector Vector) { X += Vector.X; Y += Vector.Y; Z += Vector.Z; }

        public void TransformBy(Matrix Matrix)
        {
            double x = X, y = Y, z = Z;
            X = Matrix.m[0, 0] * x + Matrix.m[0, 1] * y + Matrix.m[0, 2] * z + Matrix.m[0, 3];
            Y = Matrix.m[1, 0] * x + Matrix.m[1, 1] * y + Matrix.m[1, 2] * z + Matrix.m[1, 3];
            Z = Matrix.m[2, 0] * x + Matrix.m[2, 1] * y + Matrix.m[2, 2] * z + Matrix.m[2, 3];
        }

        public void GetPointData(ref double[] Coords) { Coords = new[] { X, Y, Z }; }

        public void PutPointData(ref double[] Coords) { X = Coords[0]; Y = Coords[1]; Z = Coords[2]; }
    }

    public partial class Point2d
    {
        public Point2d(double x = 0, double y = 0) { X = x; Y = y; }

        public double X { get; set; }
        public double Y { get; set; }

        public Point2d Copy() { return new Point2d(X, Y); }

        public double DistanceTo(Point2d Point)
        {
            double dx = Point.X - X, dy = Point.Y - Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        public bool IsEqualTo(Point2d Point, double Tolerance = 1e-8) { return DistanceTo(Point) <= Tolerance; }

        public Vector2d VectorTo(Point2d Point) { return new Vector2d(Point.X - X, Point.Y - Y); }

        public void TranslateBy(Vector2d Vector) { X += Vector.X; Y += Vector.Y; }

        public void TransformBy(Matrix2d Matrix)
        {
            double x = X, y = Y;
            X = Matrix.m[0, 0] * x + Matrix.m[0, 1] * y + Matrix.m[0, 2];
            Y = Matrix.m[1, 0] * x + Matrix.m[1, 1] * y + Matrix.m[1, 2];
        }

        public void GetPointData(ref double[] Coords) { Coords = new[] { X, Y }; }

        public void PutPointData(ref double[] Coords) { X = Coords[0]; Y = Coords[1]; }
    }

    public partial class Vector
    {
        public Vector(double x = 0, double y = 0, double z = 0) { X = x; Y = y; Z = z; }

        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public double Length { get { return Math.Sqrt(X * X + Y * Y + Z * Z); } }

        public Vector Copy() { return new Vector(X, Y, Z); }

        public void AddVector(Vector Vector) { X += Vector.X; Y += Vector.Y; Z += Vector.Z; }

        public void SubtractVector(Vector Vector) { X -= Vector.X; Y -= Vector.Y; Z -= Vector.Z; }

        public void ScaleBy(double Scale) { X *= Scale; Y *= Scale; Z *= Scale; }

        public void Normalize()
        {
            double l = Length;
            if (l > 0) ScaleBy(1.0 / l);
        }

        public double DotProduct(Vector Vector) { return X * Vector.X + Y * Vector.Y + Z * Vector.Z; }

        public Vector CrossProduct(Vector Vector)
        {
            return new Vector(Y * Vector.Z - Z * Vector.Y, Z * Vector.X - X * Vector.Z, X * Vector.Y - Y * Vector.X);
        }

        public double AngleTo(Vector Vector)
        {
            double l = Length * Vector.Length;
            if (l == 0) return 0;
            return Math.Acos(Math.Max(-1, Math.Min(1, DotProduct(Vector) / l)));
        }

        public bool IsParallelTo(Vector Vector, double Tolerance = 1e-8) { return CrossProduct(Vector).Length <= Tolerance * Math.Max(1, Length * Vector.Length); }

        public bool IsPerpendicularTo(Vector Vector, double Tolerance = 1e-8) { return Math.Abs(DotProduct(Vector)) <= Tolerance * Math.Max(1, Length * Vector.Length); }

        public bool IsEqualTo(Vector Vector, double Tolerance = 1e-8)
        {
            return Math.Abs(X - Vector.X) <= Tolerance && Math.Abs(Y - Vector.Y) <= Tolerance && Math.Abs(Z - Vector.Z) <= Tolerance;
        }

        public UnitVector AsUnitVector() { return new UnitVector(X, Y, Z); }

        public Point AsPoint() { return new Point(X, Y, Z); }

        public void TransformBy(Matrix Matrix)
        {
            double x = X, y = Y, z = Z;
            X = Matrix.m[0, 0] * x + Matrix.m[0, 1] * y + Matrix.m[0, 2] * z;
            Y = Matrix.m[1, 0] * x + Matrix.m[1, 1] * y + Matrix.m[1, 2] * z;
            Z = Matrix.m[2, 0] * x + Matrix.m[2, 1] * y + Matrix.m[2, 2] * z;
        }

        public void GetVectorData(ref double[] Coords) { Coords = new[] { X, Y, Z }; }

        public void PutVectorData(ref double[] Coords) { X = Coords[0]; Y = Coords[1]; Z = Coords[2]; }
    }

    /// <summary>A vector of length one (set values are normalised).</summary>
    public partial class UnitVector
    {
        private double x, y, z;

        public UnitVector(double x = 0, double y = 0, double z = 1) { Set(x, y, z); }

        private void Set(double nx, double ny, double nz)
        {
            double l = Math.Sqrt(nx * nx + ny * ny + nz * nz);
            if (l > 0) { nx /= l; ny /= l; nz /= l; }
            x = nx; y = ny; z = nz;
        }

        public double X { get { return x; } set { Set(value, y, z); } }
        public double Y { get { return y; } set { Set(x, value, z); } }
        public double Z { get { return z; } set { Set(x, y, value); } }

        public UnitVector Copy() { return new UnitVector(x, y, z); }

        public Vector AsVector() { return new Vector(x, y, z); }

        public double DotProduct(UnitVector Vector) { return x * Vector.X + y * Vector.Y + z * Vector.Z; }

        public UnitVector CrossProduct(UnitVector Vector) { return AsVector().CrossProduct(Vector.AsVector()).AsUnitVector(); }

        public double AngleTo(UnitVector Vector) { return AsVector().AngleTo(Vector.AsVector()); }

        public bool IsParallelTo(UnitVector Vector, double Tolerance = 1e-8) { return AsVector().IsParallelTo(Vector.AsVector(), Tolerance); }

        public bool IsPerpendicularTo(UnitVector Vector, double Tolerance = 1e-8) { return AsVector().IsPerpendicularTo(Vector.AsVector(), Tolerance); }

        public bool IsEqualTo(UnitVector Vector, double Tolerance = 1e-8) { return AsVector().IsEqualTo(Vector.AsVector(), Tolerance); }

        public void TransformBy(Matrix Matrix)
        {
            Vector v = AsVector();
            v.TransformBy(Matrix);
            Set(v.X, v.Y, v.Z);
        }

        public void GetUnitVectorData(ref double[] Coords) { Coords = new[] { x, y, z }; }

        public void PutUnitVectorData(ref double[] Coords) { Set(Coords[0], Coords[1], Coords[2]); }
    }

    public partial class Vector2d
    {
        public Vector2d(double x = 0, double y = 0) { X = x; Y = y; }

        public double X { get; set; }
        public double Y { get; set; }

        public double Length { get { return Math.Sqrt(X * X + Y * Y); } }

        public Vector2d Copy() { return new Vector2d(X, Y); }

        public void AddVector(Vector2d Vector) { X += Vector.X; Y += Vector.Y; }

        public void SubtractVector(Vector2d Vector) { X -= Vector.X; Y -= Vector.Y; }

        public void ScaleBy(double Scale) { X *= Scale; Y *= Scale; }

        public void Normalize()
        {
            double l = Length;
            if (l > 0) ScaleBy(1.0 / l);
        }

        public double DotProduct(Vector2d Vector) { return X * Vector.X + Y * Vector.Y; }

        public double AngleTo(Vector2d Vector) { return Math.Atan2(X * Vector.Y - Y * Vector.X, DotProduct(Vector)); }

        public UnitVector2d AsUnitVector() { return new UnitVector2d(X, Y); }
    }

    public partial class UnitVector2d
    {
        public UnitVector2d(double x = 1, double y = 0)
        {
            double l = Math.Sqrt(x * x + y * y);
            X = l > 0 ? x / l : x;
            Y = l > 0 ? y / l : y;
        }

        public double X { get; private set; }
        public double Y { get; private set; }

        public Vector2d AsVector() { return new Vector2d(X, Y); }
    }

    /// <summary>A 4x4 transformation matrix; cells are addressed 1-based (Cell[row, column]).</summary>
    public partial class Matrix
    {
        internal readonly double[,] m = new double[4, 4];

        public Matrix() { SetToIdentity(); }

        public double get_Cell(int Row, int Column) { return m[Row - 1, Column - 1]; }

        public void set_Cell(int Row, int Column, double Value) { m[Row - 1, Column - 1] = Value; }

        public IndexedProperty<int, int, double> Cell { get { return new IndexedProperty<int, int, double>(get_Cell, set_Cell); } }

        public void SetToIdentity()
        {
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    m[i, j] = i == j ? 1 : 0;
        }

        public bool IsIdentity()
        {
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    if (Math.Abs(m[i, j] - (i == j ? 1 : 0)) > 1e-12) return false;
            return true;
        }

        public Matrix Copy()
        {
            var c = new Matrix();
            Array.Copy(m, c.m, 16);
            return c;
        }

        public Vector Translation
        {
            get { return new Vector(m[0, 3], m[1, 3], m[2, 3]); }
            set { m[0, 3] = value.X; m[1, 3] = value.Y; m[2, 3] = value.Z; }
        }

        public void SetTranslation(Vector Translation, bool ResetRotation = false)
        {
            if (ResetRotation) SetToIdentity();
            this.Translation = Translation;
        }

        public void SetCoordinateSystem(Point Origin, Vector XAxis, Vector YAxis, Vector ZAxis)
        {
            SetToIdentity();
            m[0, 0] = XAxis.X; m[1, 0] = XAxis.Y; m[2, 0] = XAxis.Z;
            m[0, 1] = YAxis.X; m[1, 1] = YAxis.Y; m[2, 1] = YAxis.Z;
            m[0, 2] = ZAxis.X; m[1, 2] = ZAxis.Y; m[2, 2] = ZAxis.Z;
            m[0, 3] = Origin.X; m[1, 3] = Origin.Y; m[2, 3] = Origin.Z;
        }

        public void GetCoordinateSystem(out Point Origin, out Vector XAxis, out Vector YAxis, out Vector ZAxis)
        {
            Origin = new Point(m[0, 3], m[1, 3], m[2, 3]);
            XAxis = new Vector(m[0, 0], m[1, 0], m[2, 0]);
            YAxis = new Vector(m[0, 1], m[1, 1], m[2, 1]);
            ZAxis = new Vector(m[0, 2], m[1, 2], m[2, 2]);
        }

        /// <summary>Rotation by Angle (radians) about Axis through Center.</summary>
        public void SetToRotation(double Angle, Vector Axis, Point Center)
        {
            SetToIdentity();
            Vector a = Axis.Copy();
            a.Normalize();
            double c = Math.Cos(Angle), s = Math.Sin(Angle), t = 1 - c;
            double x = a.X, y = a.Y, z = a.Z;
            m[0, 0] = t * x * x + c; m[0, 1] = t * x * y - s * z; m[0, 2] = t * x * z + s * y;
            m[1, 0] = t * x * y + s * z; m[1, 1] = t * y * y + c; m[1, 2] = t * y * z - s * x;
            m[2, 0] = t * x * z - s * y; m[2, 1] = t * y * z + s * x; m[2, 2] = t * z * z + c;
            // translation so that Center stays fixed
            m[0, 3] = Center.X - (m[0, 0] * Center.X + m[0, 1] * Center.Y + m[0, 2] * Center.Z);
            m[1, 3] = Center.Y - (m[1, 0] * Center.X + m[1, 1] * Center.Y + m[1, 2] * Center.Z);
            m[2, 3] = Center.Z - (m[2, 0] * Center.X + m[2, 1] * Center.Y + m[2, 2] * Center.Z);
        }

        /// <summary>The rotation that turns direction From into direction To (about their common normal).</summary>
        public void SetToRotateTo(Vector From, Vector To, Vector Axis = null)
        {
            Vector axis = From.CrossProduct(To);
            double angle = From.AngleTo(To);
            if (axis.Length < 1e-12)
            {
                if (angle < 1e-12) { SetToIdentity(); return; }
                axis = Axis ?? (Math.Abs(From.X) < 0.9 ? From.CrossProduct(new Vector(1, 0, 0)) : From.CrossProduct(new Vector(0, 1, 0)));
            }
            SetToRotation(angle, axis, new Point());
        }

        public void SetToAlignCoordinateSystems(Point FromOrigin, Vector FromXAxis, Vector FromYAxis, Vector FromZAxis, Point ToOrigin, Vector ToXAxis, Vector ToYAxis, Vector ToZAxis)
        {
            var from = new Matrix();
            from.SetCoordinateSystem(FromOrigin, FromXAxis, FromYAxis, FromZAxis);
            var to = new Matrix();
            to.SetCoordinateSystem(ToOrigin, ToXAxis, ToYAxis, ToZAxis);
            from.Invert();
            to.PostMultiplyBy(from);
            Array.Copy(to.m, m, 16);
        }

        private static double[,] Multiply(double[,] a, double[,] b)
        {
            var r = new double[4, 4];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                {
                    double s = 0;
                    for (int k = 0; k < 4; k++) s += a[i, k] * b[k, j];
                    r[i, j] = s;
                }
            return r;
        }

        /// <summary>this = this * Matrix.</summary>
        public void PostMultiplyBy(Matrix Matrix)
        {
            Array.Copy(Multiply(m, Matrix.m), m, 16);
        }

        /// <summary>this = Matrix * this.</summary>
        public void PreMultiplyBy(Matrix Matrix)
        {
            Array.Copy(Multiply(Matrix.m, m), m, 16);
        }

        public void TransformBy(Matrix Matrix)
        {
            PreMultiplyBy(Matrix);
        }

        public double Determinant
        {
            get
            {
                return m[0, 0] * (m[1, 1] * m[2, 2] - m[1, 2] * m[2, 1])
                     - m[0, 1] * (m[1, 0] * m[2, 2] - m[1, 2] * m[2, 0])
                     + m[0, 2] * (m[1, 0] * m[2, 1] - m[1, 1] * m[2, 0]);
            }
        }

        /// <summary>Inverts the matrix (Gauss-Jordan); a singular matrix stays as it is.</summary>
        public void Invert()
        {
            var a = (double[,])m.Clone();
            var inv = new double[4, 4];
            for (int i = 0; i < 4; i++) inv[i, i] = 1;
            for (int c = 0; c < 4; c++)
            {
                int p = c;
                for (int r = c + 1; r < 4; r++) if (Math.Abs(a[r, c]) > Math.Abs(a[p, c])) p = r;
                if (Math.Abs(a[p, c]) < 1e-15) return;
                for (int k = 0; k < 4; k++)
                {
                    double t = a[c, k]; a[c, k] = a[p, k]; a[p, k] = t;
                    t = inv[c, k]; inv[c, k] = inv[p, k]; inv[p, k] = t;
                }
                double d = a[c, c];
                for (int k = 0; k < 4; k++) { a[c, k] /= d; inv[c, k] /= d; }
                for (int r = 0; r < 4; r++)
                {
                    if (r == c) continue;
                    double f = a[r, c];
                    if (f == 0) continue;
                    for (int k = 0; k < 4; k++) { a[r, k] -= f * a[c, k]; inv[r, k] -= f * inv[c, k]; }
                }
            }
            Array.Copy(inv, m, 16);
        }

        public bool IsEqualTo(Matrix Matrix, double Tolerance = 1e-8)
        {
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    if (Math.Abs(m[i, j] - Matrix.m[i, j]) > Tolerance) return false;
            return true;
        }

        public void GetMatrixData(ref double[] MatrixData)
        {
            MatrixData = new double[16];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    MatrixData[i * 4 + j] = m[i, j];
        }

        public void PutMatrixData(ref double[] MatrixData)
        {
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    m[i, j] = MatrixData[i * 4 + j];
        }
    }

    /// <summary>A 3x3 matrix of the plane (2D transforms).</summary>
    public partial class Matrix2d
    {
        internal readonly double[,] m = new double[3, 3];

        public Matrix2d() { SetToIdentity(); }

        public void SetToIdentity()
        {
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    m[i, j] = i == j ? 1 : 0;
        }

        public double get_Cell(int Row, int Column) { return m[Row - 1, Column - 1]; }

        public void set_Cell(int Row, int Column, double Value) { m[Row - 1, Column - 1] = Value; }

        public IndexedProperty<int, int, double> Cell { get { return new IndexedProperty<int, int, double>(get_Cell, set_Cell); } }

        public void SetTranslation(Vector2d Translation, bool ResetRotation = false)
        {
            if (ResetRotation) SetToIdentity();
            m[0, 2] = Translation.X; m[1, 2] = Translation.Y;
        }

        public void SetToRotation(double Angle, Point2d Center)
        {
            SetToIdentity();
            double c = Math.Cos(Angle), s = Math.Sin(Angle);
            m[0, 0] = c; m[0, 1] = -s; m[1, 0] = s; m[1, 1] = c;
            m[0, 2] = Center.X - (c * Center.X - s * Center.Y);
            m[1, 2] = Center.Y - (s * Center.X + c * Center.Y);
        }
    }

    /// <summary>An axis-aligned box given by its minimum and maximum points.</summary>
    public partial class Box
    {
        public Box(Point min = null, Point max = null) { MinPoint = min ?? new Point(); MaxPoint = max ?? new Point(); }

        public Point MinPoint { get; set; }
        public Point MaxPoint { get; set; }

        public Box Copy() { return new Box(MinPoint.Copy(), MaxPoint.Copy()); }

        public bool Contains(Point Point)
        {
            return Point.X >= MinPoint.X && Point.X <= MaxPoint.X && Point.Y >= MinPoint.Y && Point.Y <= MaxPoint.Y && Point.Z >= MinPoint.Z && Point.Z <= MaxPoint.Z;
        }

        public bool Extend(Point Point)
        {
            bool grew = !Contains(Point);
            MinPoint = new Point(Math.Min(MinPoint.X, Point.X), Math.Min(MinPoint.Y, Point.Y), Math.Min(MinPoint.Z, Point.Z));
            MaxPoint = new Point(Math.Max(MaxPoint.X, Point.X), Math.Max(MaxPoint.Y, Point.Y), Math.Max(MaxPoint.Z, Point.Z));
            return grew;
        }

        public bool IsDisjoint(Box Box, double Tolerance = 0)
        {
            return Box.MinPoint.X > MaxPoint.X + Tolerance || Box.MaxPoint.X < MinPoint.X - Tolerance
                || Box.MinPoint.Y > MaxPoint.Y + Tolerance || Box.MaxPoint.Y < MinPoint.Y - Tolerance
                || Box.MinPoint.Z > MaxPoint.Z + Tolerance || Box.MaxPoint.Z < MinPoint.Z - Tolerance;
        }
    }

    public partial class Box2d
    {
        public Box2d(Point2d min = null, Point2d max = null) { MinPoint = min ?? new Point2d(); MaxPoint = max ?? new Point2d(); }

        public Point2d MinPoint { get; set; }
        public Point2d MaxPoint { get; set; }

        public Box2d Copy() { return new Box2d(MinPoint.Copy(), MaxPoint.Copy()); }

        public bool Extend(Point2d Point)
        {
            bool grew = Point.X < MinPoint.X || Point.X > MaxPoint.X || Point.Y < MinPoint.Y || Point.Y > MaxPoint.Y;
            MinPoint = new Point2d(Math.Min(MinPoint.X, Point.X), Math.Min(MinPoint.Y, Point.Y));
            MaxPoint = new Point2d(Math.Max(MaxPoint.X, Point.X), Math.Max(MaxPoint.Y, Point.Y));
            return grew;
        }
    }

    /// <summary>The factory of transient geometry.</summary>
    public partial class TransientGeometry
    {
        public Point CreatePoint(double XCoord = 0, double YCoord = 0, double ZCoord = 0) { return new Point(XCoord, YCoord, ZCoord); }

        public Point2d CreatePoint2d(double XCoord = 0, double YCoord = 0) { return new Point2d(XCoord, YCoord); }

        public Vector CreateVector(double XCoord = 0, double YCoord = 0, double ZCoord = 0) { return new Vector(XCoord, YCoord, ZCoord); }

        public Vector2d CreateVector2d(double XCoord = 0, double YCoord = 0) { return new Vector2d(XCoord, YCoord); }

        public UnitVector CreateUnitVector(double XCoord = 0, double YCoord = 0, double ZCoord = 1) { return new UnitVector(XCoord, YCoord, ZCoord); }

        public UnitVector2d CreateUnitVector2d(double XCoord = 1, double YCoord = 0) { return new UnitVector2d(XCoord, YCoord); }

        public Matrix CreateMatrix() { return new Matrix(); }

        public Matrix2d CreateMatrix2d() { return new Matrix2d(); }

        public Box CreateBox() { return new Box(); }

        public Box2d CreateBox2d() { return new Box2d(); }
    }
}
