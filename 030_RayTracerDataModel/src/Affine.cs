/*
 * Keeps a 4×4 forward matrix and its matching inverse in step, plus two flags that let point and
 * direction mapping skip work. Each composing step updates both matrices. Plain forms premultiply
 * the forward matrix, so the step acts after the current transform. Forms ending in Inverse
 * postmultiply it, so the step acts first, in the local frame; the inverse matrix always gets the
 * mirrored product. Overloads taking an ext Affine wrap the step between CoordinateSystemTransform
 * and CoordinateSystemRestore so it acts in ext's frame, and point-taking overloads build that ext
 * as a translation to the point. Composing steps never clear a flag; the apply methods read the
 * flags to pick a full product, a plain translation or a copy.
 */
using System;

namespace RTMath
{
    /// <summary>
    /// Transforms, rotates and coordinate systems around a geometry, together with
    /// its inverse. However to guarantee speed, it does not check matrix
    /// invertibility nor matches both matrices.
    /// Usage note: Any object containing a transformation, must decide wether
    /// or not to apply it upon construction. Further, to work properly, the
    /// respective methods should be part of the local coordinate system of said
    /// object.
    /// </summary>
    public class Affine : Transformation
    {
        /// <summary>
        /// Forward matrix, applied to points as m * v; mi is kept as its inverse by composing the
        /// matching factor on the opposite side in every step.
        /// </summary>
        private Matrix m;
        private Matrix mi;

        /// <summary>
        /// The flags drive the apply fast paths: rotated false must mean m is a pure translation,
        /// and both false must mean m changes nothing. Only Shift, ShiftInverse and the T/Ti
        /// setters change the matrices without raising rotated.
        /// </summary>
        private bool rotated;
        private bool transformed;

        /// <summary>
        /// Empty constructor. It is treated the base of most inputs.
        /// </summary>
        public Affine()
        {
            m = new Matrix();
            mi = new Matrix();
            rotated = false;
            transformed = false;
        }

        /// <summary>
        /// Takes both flags from a, so the copy keeps a's fast paths.
        /// </summary>
        public Affine(Affine a)
        {
            m = new Matrix(a.m.M);
            mi = new Matrix(a.mi.M);
            rotated = a.rotated;
            transformed = a.transformed;
        }

        /// <summary>
        /// Both flags are raised because the given matrices may hold anything, so every apply call
        /// uses the full products.
        /// </summary>
        public Affine(Matrix _m, Matrix _mi)
        {
            m = new Matrix(_m);
            mi = new Matrix(_mi);
            rotated = true;
            transformed = true;
        }

        /// <summary>
        /// The flags are taken as given and the apply methods follow them: passing rotated = false
        /// for a matrix that turns would make points only get T added.
        /// </summary>
        public Affine(Matrix _m, Matrix _mi, bool _rotated, bool _transformed)
        {
            m = new Matrix(_m);
            mi = new Matrix(_mi);
            rotated = _rotated;
            transformed = _transformed;
        }

        /// <summary>
        /// Replaces rather than composes, so the flags can go back to false here.
        /// </summary>
        public void Set(Affine a)
        {
            m = new Matrix(a.m);
            mi = new Matrix(a.mi);
            rotated = a.rotated;
            transformed = a.transformed;
        }

        public static int SizeOf()
        {
            // both matrices and the two flags
            return 2 * Matrix.SizeOf() + 2;
        }

        #region gets & sets
        public Matrix MatrixForward
        {
            get { return m; }
        }

        public Matrix MatrixInverse
        {
            get { return mi; }
        }

        public bool Rotated
        {
            get { return rotated; }
        }

        public bool Transformed
        {
            get { return transformed; }
        }

        /// <summary>
        /// Translation forward.
        /// </summary>
        public Vector T
        {
            get { return MatrixForward.T; }
            // Overwrites only the translation part of both matrices, negated for mi, and leaves
            // rotated alone; with no turn or scale present the two stay inverse, e.g. T = (1,2,3)
            // gives mi.T = (−1,−2,−3).
            set { MatrixForward.T = value;  MatrixInverse.T = -value; transformed = true; }
        }
        /// <summary>
        /// Translation inverse.
        /// </summary>
        public Vector Ti
        {
            get { return MatrixInverse.T; }
            // Mirror of T: the given value goes to mi and its negation to m.
            set { MatrixForward.T = -value; MatrixInverse.T = value; transformed = true; }
        }
        #endregion

        #region Matrix transformations
        /// <summary>
        /// by acts after the current transform: m becomes by.m·m and mi becomes mi·by.mi, the
        /// inverse of that product since (AB)⁻¹ = B⁻¹A⁻¹.
        /// </summary>
        public void Transform(Affine by)
        {
            mi *= by.mi;
            m = by.m * m;
            transformed = true;
            rotated = true;
        }

        /// <summary>
        /// by acts before the current transform, in the local frame: m·by.m, with by.mi·mi as its
        /// inverse.
        /// </summary>
        public void TransformInverse(Affine by)
        {
            mi = by.mi * mi;
            m *= by.m;
            transformed = true;
            rotated = true;
        }

        /// <summary>
        /// The forward result is ext.m·by.m·ext.mi·m, so by acts in ext's frame; dropping either
        /// wrapping call would leave m in the wrong frame.
        /// </summary>
        public void Transform(Affine by, Affine ext)
        {
            CoordinateSystemTransform(ext);
            Transform(by);
            CoordinateSystemRestore(ext);
        }

        /// <summary>
        /// _mi has to be the inverse of _m for m and mi to stay a matching pair.
        /// </summary>
        public void Transform(Matrix _m, Matrix _mi)
        {
            mi *= _mi;
            m = _m * m;
            transformed = true;
            rotated = true;
        }

        public void TransformInverse(Matrix _m, Matrix _mi)
        {
            mi = _mi * mi;
            m *= _m;
            transformed = true;
            rotated = true;
        }

        public void Transform(Matrix _m, Matrix _mi, Affine ext)
        {
            CoordinateSystemTransform(ext);
            Transform(_m, _mi);
            CoordinateSystemRestore(ext);
        }
        #endregion

        #region Translations
        /// <summary>
        /// Translates the matrices of a given object in the local coordinate system.
        /// </summary>
        /// <param name="by">Vector by which to translate.</param>
        public void Shift(Vector by)
        {
            // Premultiplying adds by to the translation column whatever turns m holds, and rotated
            // keeps its value so a translation-only transform keeps its fast path.
            m = new Matrix(by) * m;
            mi *= new Matrix(-by);
            transformed = true;
            rotated = rotated;
        }

        public void ShiftInverse(Vector by)
        {
            // The shift by −by acts first, in the local frame, so any turn or scale already in m
            // is applied to it before it reaches the translation column.
            m *= new Matrix(-by);
            mi = new Matrix(by) * mi;
            transformed = true;
            rotated = rotated;
        }

        public void Shift(Vector by, Affine ext)
        {
            CoordinateSystemTransform(ext);
            Shift(by);
            CoordinateSystemRestore(ext);
        }

        /// <summary>
        /// Moves the local origin to the given place.
        /// </summary>
        public void ShiftTo(Vector to)
        {
            // Because Shift adds to the translation column, shifting by to − T lands it on to: T =
            // (1,0,0), to = (3,2,0) shifts by (2,2,0).
            Shift(to - T);
        }

        public void ShiftTo(Vector to, Affine ext)
        {
            CoordinateSystemTransform(ext);
            ShiftTo(to);
            CoordinateSystemRestore(ext);
        }
        #endregion

        #region Rotations
        public void RotateX(double angle)
        {
            // A zero angle returns before any flag is raised. The forward turn and its transpose,
            // its inverse, go in as a pair.
            if (angle == 0) return;
            double sin = Math.Sin(angle), cos = Math.Cos(angle);
            Transform(new Matrix(
                                 new double[,] {
                                                {1, 0, 0, 0},
                                                {0, cos, -sin, 0},
                                                {0, sin, cos, 0},
                                                {0, 0, 0, 1}}),
                      new Matrix(
                                 new double[,] {
                                                {1, 0, 0, 0},
                                                {0, cos, sin, 0},
                                                {0, -sin, cos, 0},
                                                {0, 0, 0, 1}}));
        }

        /// <summary>
        /// With angle 0 the wrapping calls still run, so the matrices come back unchanged but ext's
        /// flags are still OR'ed in.
        /// </summary>
        public void RotateX(double angle, Affine ext)
        {
            CoordinateSystemTransform(ext);
            RotateX(angle);
            CoordinateSystemRestore(ext);
        }

        public void RotateX(double angle, Vector pointAbout)
        {
            // The helper's translation is pointAbout, so the turn is about the x-parallel axis
            // through that point: Trans(p)·Rx·Trans(−p).
            Affine a = new Affine();
            a.T = pointAbout;
            RotateX(angle, a);
        }

        public void RotateXInverse(double angle)
        {
            if (angle == 0) return;
            double sin = Math.Sin(angle), cos = Math.Cos(angle);
            // Same pair as RotateX, composed through TransformInverse so the turn happens before
            // the current transform.
            TransformInverse(new Matrix(
                                        new double[,] {
                                                       {1, 0, 0, 0},
                                                       {0, cos, -sin, 0},
                                                       {0, sin, cos, 0},
                                                       {0, 0, 0, 1}}),
                             new Matrix(
                                        new double[,] {
                                                       {1, 0, 0, 0},
                                                       {0, cos, sin, 0},
                                                       {0, -sin, cos, 0},
                                                       {0, 0, 0, 1}}));
        }

        public void RotateY(double angle)
        {
            if (angle == 0) return;
            double sin = Math.Sin(angle), cos = Math.Cos(angle);
            // Rotation about y; the +sin at [0,2] and −sin at [2,0] keep the same right-hand sense
            // as the x and z turns.
            Transform(new Matrix(
                                 new double[,] {
                                                {cos, 0, sin, 0},
                                                {0, 1, 0, 0},
                                                {-sin, 0, cos, 0},
                                                {0, 0, 0, 1}}),
                      new Matrix(
                                 new double[,] {
                                                {cos, 0, -sin, 0},
                                                {0, 1, 0, 0},
                                                {sin, 0, cos, 0},
                                                {0, 0, 0, 1}}));
        }

        public void RotateY(double angle, Affine ext)
        {
            CoordinateSystemTransform(ext);
            RotateY(angle);
            CoordinateSystemRestore(ext);
        }

        public void RotateY(double angle, Vector pointAbout)
        {
            Affine a = new Affine();
            a.T = pointAbout;
            RotateY(angle, a);
        }

        public void RotateYInverse(double angle)
        {
            if (angle == 0) return;
            double sin = Math.Sin(angle), cos = Math.Cos(angle);
            TransformInverse(new Matrix(
                                        new double[,] {
                                                       {cos, 0, sin, 0},
                                                       {0, 1, 0, 0},
                                                       {-sin, 0, cos, 0},
                                                       {0, 0, 0, 1}}),
                             new Matrix(
                                        new double[,] {
                                                       {cos, 0, -sin, 0},
                                                       {0, 1, 0, 0},
                                                       {sin, 0, cos, 0},
                                                       {0, 0, 0, 1}}));
        }

        public void RotateZ(double angle)
        {
            if (angle == 0) return;
            double sin = Math.Sin(angle), cos = Math.Cos(angle);
            // Rotation about z; e.g. angle π/2 maps (1,0,0) to (0,1,0).
            Transform(new Matrix(
                                 new double[,] {
                                                {cos, -sin, 0, 0},
                                                {sin, cos, 0, 0},
                                                {0, 0, 1, 0},
                                                {0, 0, 0, 1}}),
                      new Matrix(
                                 new double[,] {
                                                {cos, sin, 0, 0},
                                                {-sin, cos, 0, 0},
                                                {0, 0, 1, 0},
                                                {0, 0, 0, 1}}));
        }

        public void RotateZ(double angle, Affine ext)
        {
            CoordinateSystemTransform(ext);
            RotateZ(angle);
            CoordinateSystemRestore(ext);
        }

        public void RotateZ(double angle, Vector pointAbout)
        {
            Affine a = new Affine();
            a.T = pointAbout;
            RotateZ(angle, a);
        }

        public void RotateZInverse(double angle)
        {
            if (angle == 0) return;
            double sin = Math.Sin(angle), cos = Math.Cos(angle);
            TransformInverse(new Matrix(
                                        new double[,] {
                                                       {cos, -sin, 0, 0},
                                                       {sin, cos, 0, 0},
                                                       {0, 0, 1, 0},
                                                       {0, 0, 0, 1}}),
                             new Matrix(
                                        new double[,] {
                                                       {cos, sin, 0, 0},
                                                       {-sin, cos, 0, 0},
                                                       {0, 0, 1, 0},
                                                       {0, 0, 0, 1}}));
        }

        public void RotateVector(double angle, Vector vectorAbout)
        {
            if (angle == 0) return;
            double sin = Math.Sin(angle), cos = Math.Cos(angle);
            // The axis is normalized first, since the formula below needs a unit axis.
            Vector u = vectorAbout.Unit;

            // Rodrigues axis–angle matrix about u; with u = Ez it reduces to RotateZ's matrix. The
            // second matrix is its transpose, the inverse of a pure turn.
            Transform(new Matrix(new double[,]{
                                               {cos+u.X*u.X*(1-cos), u.X*u.Y*(1-cos)-u.Z*sin, u.X*u.Z*(1-cos)+u.Y*sin, 0},
                                               {u.Y*u.X*(1-cos)+u.Z*sin, cos+u.Y*u.Y*(1-cos), u.Y*u.Z*(1-cos)-u.X*sin, 0},
                                               {u.Z*u.X*(1-cos)-u.Y*sin, u.Z*u.Y*(1-cos)+u.X*sin, cos+u.Z*u.Z*(1-cos), 0},
                                               {0, 0, 0, 1}
                }),
                      new Matrix(new double[,]{
                                               {cos+u.X*u.X*(1-cos), u.Y*u.X*(1-cos)+u.Z*sin, u.Z*u.X*(1-cos)-u.Y*sin, 0},
                                               {u.X*u.Y*(1-cos)-u.Z*sin, cos+u.Y*u.Y*(1-cos), u.Z*u.Y*(1-cos)+u.X*sin, 0},
                                               {u.X*u.Z*(1-cos)+u.Y*sin, u.Y*u.Z*(1-cos)-u.X*sin, cos+u.Z*u.Z*(1-cos), 0},
                                               {0, 0, 0, 1}
                }));
        }

        public void RotateVector(double angle, Vector vectorAbout, Affine ext)
        {
            CoordinateSystemTransform(ext);
            RotateVector(angle, vectorAbout);
            CoordinateSystemRestore(ext);
        }

        public void RotateVector(double angle, Vector vectorAbout, Vector pointAbout)
        {
            // Turns about the axis along vectorAbout that passes through pointAbout.
            Affine a = new Affine();
            a.T = pointAbout;
            RotateVector(angle, vectorAbout, a);
        }
        #endregion

        #region Scaling and skewing
        public void Scale(double by)
        {
            // Uniform scale: the same factor on all three axes.
            Scale(new Vector(by, by, by));
        }

        public void ScaleInverse(double by)
        {
            ScaleInverse(new Vector(by, by, by));
        }

        public void Scale(double by, Affine ext)
        {
            Scale(new Vector(by, by, by), ext);
        }

        public void Scale(Vector by)
        {
            // diag(by) acts after the current transform; for a fresh Affine, by = (2,1,1) maps
            // (1,1,1) to (2,1,1).
            Matrix my = new Matrix();
            Matrix myi = new Matrix();
            my.Diagonal = by;
            // Each inverse diagonal entry is 1 / by. A zero component gives infinity; the
            // homogeneous entry stays 1.
            myi.Diagonal = 1 / by;
            mi *= myi;
            m = my * m;
            transformed = true; rotated = true;
        }

        public void ScaleInverse(Vector by)
        {
            // The forward matrix gets 1/by and acts first, in the local frame, while mi gets by;
            // e.g. by = 2 halves local coordinates before m applies.
            Matrix my = new Matrix();
            Matrix myi = new Matrix();
            my.Diagonal = 1 / by;
            myi.Diagonal = by;
            mi = myi * mi;
            m *= my;
            transformed = true; rotated = true;
        }

        public void Scale(Vector by, Affine ext)
        {
            CoordinateSystemTransform(ext);
            Scale(by);
            CoordinateSystemRestore(ext);
        }


        // (x,y,z,w) = (x+(x.z)*u, y+(y.z)*u, z + (z.z)*u, 1)
        public void Skew(Vector by)
        {
            // Column 2 of the identity becomes by: x' = x + bx·z, y' = y + by·z, z' = bz·z.
            Matrix my = new Matrix();
            Matrix myi = new Matrix();
            my.M[0, 2] = by.S[0];
            my.M[1, 2] = by.S[1];
            my.M[2, 2] = by.S[2];

            // Solving back gives z = z'/bz and x = x' − bx·z'/bz: by = (1,0,2) maps (0,0,1) to
            // (1,0,2), and the inverse returns z = 1, x = 1 − 1 = 0. bz = 0 turns these entries
            // into infinities or NaN.
            myi.M[0, 2] = -by.S[0] / by.S[2];
            myi.M[1, 2] = -by.S[1] / by.S[2];
            myi.M[2, 2] = 1 / by.S[2];

            mi *= myi;
            m =  my * m;
            transformed = true;
            rotated = true;
        }

        public void Skew(Vector by, Affine ext)
        {
            CoordinateSystemTransform(ext);
            Skew(by);
            CoordinateSystemRestore(ext);
        }

        public void Skew(Vector by, Vector pointAbout)
        {
            // Conjugating by a translation to pointAbout keeps points with z equal to pointAbout's
            // z in place; the shear grows with the z distance from there.
            Affine a = new Affine();
            a.T = pointAbout;
            Skew(by, a);
        }

        /// <summary>
        /// The skew of a spline swept along sweep_dir from the point sweep_dir_start.
        /// </summary>
        public void SkewSpline(Vector sweep_dir, Vector sweep_dir_start)
        {
            // Delegates to Skew about sweep_dir_start, so the sweep is measured from that point.
            Skew(sweep_dir, sweep_dir_start);
        }

        public void SkewInverse(Vector by)
        {
            // Inverse skew entries go to the forward matrix and act first; the skew itself goes to
            // mi.
            Matrix my = new Matrix();
            Matrix myi = new Matrix();
            my.M[0, 2] = -by.S[0] / by.S[2];
            my.M[1, 2] = -by.S[1] / by.S[2];
            my.M[2, 2] = 1 / by.S[2];

            myi.M[0, 2] = by.S[0];
            myi.M[1, 2] = by.S[1];
            myi.M[2, 2] = by.S[2];

            mi = myi * mi;
            m *= my;
            transformed = true;
            rotated = true;
        }
        #endregion

        #region Alignment
        /// <summary>
        /// Sets this transformation to the frame in which the points p1, p2, p3 lie in the given
        /// plane, with p1 as origin: the forward matrix maps that frame to global coordinates.
        /// </summary>
        public void Align_Object(Plane_Specs plane_spec, Vector p1, Vector p2, Vector p3)
        {
            // Normal of the plane through the three points, built from the edges leaving p2.
            Vector n = Vector.Cross(p1 - p2, p3 - p2);
            // Collinear or repeated points give a near-zero cross product, so Ez stands in as the
            // normal.
            n = n.Length < 1e-14 ? Vector.Ez : n.Unit;
            Vector ex, ey, ez;
            switch (plane_spec)
            {
                // Here ez runs along p3 − p2, while the other cases take p2 − p1 as the in-plane
                // axis; ex = ey × ez completes a right-handed set.
                case Plane_Specs.XZ:
                    ey = n;
                    ez = (p3 - p2).Unit;
                    ex = Vector.Cross(ey, ez).Unit;
                    break;
                case Plane_Specs.YZ:
                    ex = n;
                    ey = (p2 - p1).Unit;
                    ez = Vector.Cross(ex, ey).Unit;
                    break;
                // Covers every value other than XZ and YZ: the normal becomes ez.
                default:
                    ez = n;
                    ey = (p2 - p1).Unit;
                    ex = Vector.Cross(ey, ez).Unit;
                    break;
            }
            // Replaces m outright rather than composing, and both flags are raised below.
            m = new Matrix(ex, ey, ez, p1);
            mi = m.Transpose();
            rotated = true;
            transformed = true;
        }

        /// <summary>
        /// Fills mt with the turn that carries the z-axis onto direction and mti with its inverse
        /// (which carries direction onto the z-axis).
        /// </summary>
        public void SetZAxis(Vector direction, ref Matrix mt, ref Matrix mti)
        {
            // Reads no field of this instance; whatever mt and mti held on entry is discarded.
            Vector a = direction.Unit;
            // With v = a × Ez and c = a·Ez, the Rodrigues form below turns a onto Ez, which is why
            // it is built into mti.
            Vector v = Vector.Cross(a, Vector.Ez);
            double c = a.Z;
            mti = new Matrix();
            // The formula divides by 1 + c, which vanishes for a direction opposite to z, so that
            // case takes a fixed turn instead.
            if (c < -1 + 1e-14)
            {
                // opposite to z: half a turn about x
                mti.M[1, 1] = -1;
                mti.M[2, 2] = -1;
            }
            else
            {
                // Rodrigues: R = I + [v]x + [v]x^2 / (1 + c)
                double[,] k = { { 0, -v.Z, v.Y }, { v.Z, 0, -v.X }, { -v.Y, v.X, 0 } };
                // The += adds onto the entries new Matrix() starts with, which play I; only the
                // 3×3 block changes. For direction Ex: v = (0,−1,0), c = 0, and mti's 3×3 rows are
                // (0,0,−1), (0,1,0), (1,0,0), which send (1,0,0) to (0,0,1).
                for (int i = 0; i < 3; i++)
                    for (int j = 0; j < 3; j++)
                    {
                        double k2 = 0;
                        for (int l = 0; l < 3; l++) k2 += k[i, l] * k[l, j];
                        mti.M[i, j] += k[i, j] + k2 / (1 + c);
                    }
            }
            // The transpose is the inverse turn, carrying Ez onto direction.
            mt = mti.Transpose();
        }

        /// <summary>
        /// Fills mt with the turn about the z-axis that carries the x-axis onto the xy-part of
        /// direction, and mti with its inverse.
        /// </summary>
        public void SetXAxis(Vector direction, ref Matrix mt, ref Matrix mti)
        {
            // Only X and Y are used; a direction along z gives atan2(0,0) = 0 and the identity.
            // For (0,1,5), phi = π/2 and mt carries Ex onto Ey.
            double phi = Math.Atan2(direction.Y, direction.X);
            double sin = Math.Sin(phi), cos = Math.Cos(phi);
            mt = new Matrix(new double[,] { { cos, -sin, 0, 0 }, { sin, cos, 0, 0 }, { 0, 0, 1, 0 }, { 0, 0, 0, 1 } });
            mti = mt.Transpose();
        }
        #endregion

        #region Coordinate transforms
        /// <summary>
        /// Re-expresses the current transform in ext's frame. It must be followed by
        /// CoordinateSystemRestore with the same ext, and the pair cancels only if ext's two
        /// matrices are inverse to each other.
        /// </summary>
        public void CoordinateSystemTransform(Affine ext)
        {
            m = ext.mi * m;
            mi *= ext.m;
            transformed |= ext.transformed;
            rotated |= ext.rotated;
        }
        /// <summary>
        /// Undoes CoordinateSystemTransform: ext.m premultiplies m and ext.mi postmultiplies mi.
        /// </summary>
        public void CoordinateSystemRestore(Affine ext)
        {
            m = ext.m * m;
            mi *= ext.mi;
            transformed |= ext.transformed;
            rotated |= ext.rotated;
        }
        #endregion

        #region Vector operations
        /// <summary>
        /// Applies some transformation (translation only or both translation and rotation)
        /// to a vector considering it represents a point in the space or a vector.
        /// </summary>
        /// <param name="original">The input vector.</param>
        /// <param name="type">If the vector represents a point or a vector.</param>
        /// <returns>The transformed vector.</returns>
        public Vector ApplyTransformation(Vector original, bool point)
        {
            // A point moves with the translation; a direction (point = false) is only turned.
            if (point)
                return ApplyTransformation(original);
            // A translation-only transform leaves directions unchanged, so a copy is returned.
            if (rotated)
                return m.MultiplyDirection(original);
            return new Vector(original);
        }

        public Vector ApplyTransformation(Vector original)
        {
            // Whenever rotated is set the full product is used; the branches below trust the flags
            // described at the fields.
            if (rotated)
                return m * original;
            if (transformed)
            {
                // Translation-only fast path.
                return original + T;
            }
            return new Vector(original);
        }

        public Vector ApplyTransformationInverse(Vector original, bool point)
        {
            if (point)
                return ApplyTransformationInverse(original);
            if (rotated)
                return mi.MultiplyDirection(original);
            return new Vector(original);
        }

        public Vector ApplyTransformationInverse(Vector original)
        {
            if (rotated)
                return mi * original;
            if (transformed)
            {
                // Ti is mi's translation, so adding it undoes a translation-only forward step.
                return original + Ti;
            }
            return new Vector(original);
        }

        public DifVector ApplyTransformation(DifVector original, bool point)
        {
            if (point)
                return ApplyTransformation(original);
            // The full product adds T, and subtracting it again leaves only the turn, the
            // treatment a direction needs.
            if (rotated)
                return m * original - new DifVector(T);
            return new DifVector(original);
        }

        public DifVector ApplyTransformation(DifVector original)
        {
            if (rotated)
                return m * original;
            if (transformed)
            {
                return original + new DifVector(T);
            }
            return new DifVector(original);
        }

        public DifVector ApplyTransformationInverse(DifVector original, bool point)
        {
            if (point)
                return ApplyTransformationInverse(original);
            // Same as the forward direction case, using mi and its translation Ti.
            if (rotated)
                return mi * original - new DifVector(Ti);
            return new DifVector(original);
        }

        public DifVector ApplyTransformationInverse(DifVector original)
        {
            if (rotated)
                return mi * original;
            if (transformed)
            {
                return original + new DifVector(Ti);
            }
            return new DifVector(original);
        }

        #endregion

        /// <summary>
        /// Generates the transformation matrix of the object. This string can be used in ASAP object scripts.
        /// </summary>
        public string ToASAP()
        {
            // The invariant culture keeps '.' as the decimal sign whatever the machine's locale.
            System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.InvariantCulture;

            // Each of rows 0–2 prints its translation entry m[i,3] first, then m[i,0..2]; identity
            // row 0 gives "0.00000E+00 1.00000E+00 0.00000E+00 0.00000E+00".
            return (string.Format(" MATRIX\n    {0} {1} {2} {3}\n    {4} {5} {6} {7}\n    {8} {9} {10} {11}", 
                m.M[0, 3].ToString("0.00000E+00", ci), m.M[0, 0].ToString("0.00000E+00", ci), m.M[0, 1].ToString("0.00000E+00", ci), m.M[0, 2].ToString("0.00000E+00", ci),
                m.M[1, 3].ToString("0.00000E+00", ci), m.M[1, 0].ToString("0.00000E+00", ci), m.M[1, 1].ToString("0.00000E+00", ci), m.M[1, 2].ToString("0.00000E+00", ci),
                m.M[2, 3].ToString("0.00000E+00", ci), m.M[2, 0].ToString("0.00000E+00", ci), m.M[2, 1].ToString("0.00000E+00", ci), m.M[2, 2].ToString("0.00000E+00", ci))).ToUpper();
        }

        /// <summary>
        /// Formats take the forward matrix as {0} and the inverse as {1}.
        /// </summary>
        public static string GetDefaultFormat()
        {
            return "m =\n{0}\nmi =\n{1}";
        }

        public static string GetPythonFormat()
        {
            return "\"m\": {0}, \"mi\": {1}";
        }

        public static string GetASAPFormat()
        {
            // Only {0} is used, so ASAPString shows the forward matrix alone; string.Format
            // ignores the unused inverse.
            return "  MATRIX\n{0}";
        }

        public string Format(string affineFormat, string matrixFormat)
        {
            // The same matrixFormat is used for both matrices.
            return string.Format(affineFormat, m.Format(matrixFormat), mi.Format(matrixFormat));
        }

        public string PythonString(string varname = "")
        {
            string s = "{" + Format(GetPythonFormat(), Matrix.GetPythonFormat()) + "}";
            // A null or empty varname yields the bare brace-wrapped literal; otherwise it becomes
            // "name = {...}".
            return (varname == null || varname == "") ? s : varname + " = " + s;
        }

        public string ASAPString()
        {
            return Format(GetASAPFormat(), Matrix.GetASAPFormat());
        }

        public override string ToString()
        {
            return Format(GetDefaultFormat(), Matrix.GetDefaultFormat());
        }
    }
}
