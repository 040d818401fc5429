using System;
using RTMath;

namespace RayTracerData {
    public class Ray : RayPropagation {
        // flux threshold, lower limit value. Remaining items are considered as absorbed
        public const double _FLUX_EPS = 1E-15;
        // absorption threshold. If absorption coefficient is lower than this threshold, tissue absorption is ignored
        public const double _TAU_EPS = 1E-10;

        protected RayStatus status;

        // position
        protected Vector position;
        // direction
        protected Vector direction;

        /// <summary>
        /// Luminous flux in arbitrary units
        /// </summary>
        protected double flux;
        // wavelength
        protected double wavelength;
        // tissue ID
        protected int mediumId;
        // optical element id
        protected int objectId;
        // source id
        protected int sourceId;
        // number of propagation steps
        protected int propagatedTimes;
        // ray generation. A generation descibes how many object points have been put between spawn point and the ray
        protected int generation;
        // length of the step in last propagation
        private double lastTau;
        // length of the step in last propagation multiplied by refractive index
        private double opl;
        // ray can be selected by setting this flag to true. Some functions work on all rays, while others
        // work on selected rays
        private bool selected;
        // every ray gets an id
        private uint id;
        // ray's parent id (another ray from which this ray is spawned from by interaction with an optical object)
        private uint parentId;

        // history - direction, position and optical path entries
        private RayHistory rayHistory;

        public bool saveHistory;

        /// <summary>
        /// Returns format string for ASAP export format
        /// </summary>
        static public string GetASAPFormat () {
            return "{0}  {1}  {2} 0 0";
        }

        /// <summary>
        /// Generates string for ASAP export
        /// </summary>
        public string ASAPListedString () {
            // The ASAP format prints only position and direction. Flux, wavelength and status are
            // passed but not printed, and two literal zeros follow.
            return Format(GetASAPFormat(), "{0} {1} {2}");
        }

        /// <summary>
        /// Returns format string for Python export
        /// </summary>
        static public string GetPythonFormat () {
            return "({0}, {1}, {2}, {3}, \"{4}\")";
        }

        /// <summary>
        /// Python string
        /// </summary>
        public string PythonString(string varname = "") {
            // A null or empty name gives the bare tuple; otherwise the tuple is written as an
            // assignment.
            if (varname == null || varname == "")
                return Format(GetPythonFormat(), Vector.GetPythonFormat());
            else
                return Format(varname + " = " + GetPythonFormat(), Vector.GetPythonFormat());
        }

        /// <summary>
        /// Formats ray to string, where vectors are formatted by vecFormat
        /// </summary>
        public string Format(string format, string vecFormat) {
            // Flux and wavelength always print with six decimals.
            return string.Format(format, position.Format(vecFormat), direction.Format(vecFormat), SFormat.Format(flux, "0.000000"), SFormat.Format(wavelength, "0.000000"), status);
        }

        /// <summary>
        /// Returns default format string
        /// </summary>
        public static string GetDefaultFormat() {
            return "Position: {0}\nDirection: {1}\nFlux: {2}, Wavelength: {3}, Status: {4}";
        }

        /// <summary>
        /// Ray string representation
        /// </summary>
        public override string ToString() {
            return Format(GetDefaultFormat(), Vector.GetDefaultFormat());
        }

        /// <summary>
        /// Can only add to the selection; a false condition leaves the flag as it was.
        /// </summary>
        public void SelectIf(bool condition) {
            selected |= condition;
        }

        /// <summary>
        /// Overwrites the flag whatever it was before.
        /// </summary>
        public void SelectOnlyIf(bool condition) {
            selected = condition;
        }

        /// <summary>
        /// Can only remove from the selection; a false condition leaves the flag as it was.
        /// </summary>
        public void DeselectIf(bool condition) {
            selected &= !condition;
        }

        // use in combination with ray selecting functions
        public static bool IsXGreater(Ray r, double x) {
            return r.Position.X > x;
        }

        public static bool IsXLower(Ray r, double x) {
            return r.Position.X < x;
        }

        public static bool IsYGreater(Ray r, double x) {
            return r.Position.Y > x;
        }

        public static bool IsYLower(Ray r, double x) {
            return r.Position.Y < x;
        }

        public static bool IsZGreater(Ray r, double x) {
            return r.Position.Z > x;
        }

        public static bool IsZLower(Ray r, double x) {
            return r.Position.Z < x;
        }

        public static bool IsAGreater(Ray r, double x) {
            return r.Direction.X > x;
        }

        public static bool IsALower(Ray r, double x) {
            return r.Direction.X < x;
        }

        public static bool IsBGreater(Ray r, double x) {
            return r.Direction.Y > x;
        }

        public static bool IsBLower(Ray r, double x) {
            return r.Direction.Y < x;
        }

        public static bool IsCGreater(Ray r, double x) {
            return r.Direction.Z > x;
        }

        public static bool IsCLower(Ray r, double x) {
            return r.Direction.Z < x;
        }

        public static bool IsFluxGreater(Ray r, double x) {
            return r.Flux > x;
        }

        public static bool IsFluxLower(Ray r, double x) {
            return r.Flux < x;
        }

        public static bool IsWavelengthGreater(Ray r, double x) {
            return r.Wavelength > x;
        }

        public static bool IsWavelengthLower(Ray r, double x) {
            return r.Wavelength < x;
        }

        /// <summary>
        /// n is compared with == against an integer count, so only whole values can match.
        /// </summary>
        public static bool IsPropagated(Ray r, double n) {
            return r.PropagatedTimes == n;
        }

        public static bool IsInMedium(Ray r, double n) {
            return r.MediumId == n;
        }

        public static bool IsOnObject(Ray r, double n) {
            return r.ObjectId == n;
        }

        public static bool ComesFromSource(Ray r, double n) {
            return r.SourceId == n;
        }

        /// <summary>
        /// The unused second parameter keeps the (Ray, double) shape shared by the other
        /// predicates. Alive means a non-negative status, the same rule as the Alive property.
        /// </summary>
        public static bool IsAlive(Ray r, double ignore) {
            return (int)r.Status >= 0;
        }

        /// <summary>
        /// Constructors
        /// </summary>
        public Ray (Vector p, Vector d, double fl = 1.0, double wavl = 0, bool normalize=true, bool saveHistory = false) {
            // Every constructor call, copies included, draws a new id from the static counter.
            this.status = RayStatus.RAY_NEW;
            this.mediumId = 0;

            this.flux = fl;
            this.wavelength = wavl;

            this.objectId = -1;
            this.sourceId = -1;
            this.propagatedTimes = 0;
            this.generation = 0;
            this.lastTau = 0;
            this.opl = 0;

            this.selected = true;

            AssignId();

            // p and d are copied into new vectors. A zero-length direction becomes (0, 0, 1)
            // before normalizing, so the ray always has a direction.
            this.position = new Vector(p);
            this.direction = new Vector(d);

            // watch for 0 length vector
            if (direction.Length == 0.0)
                direction.Z = 1;

            if (normalize)
                direction = direction.Unit;

            // History exists only for rays built with saveHistory true, or copied from one. The
            // history methods below need such a ray.
            if (saveHistory) {
                rayHistory = new RayHistory();
                this.saveHistory = saveHistory;
            }
        }

        public Ray () : this(Vector.X0, Vector.Ez, 1.0, 0, true, false) { }

        /// <summary>
        /// Exact copy
        /// </summary>
        public Ray (Ray original) : this(original.position, original.direction, original.flux, original.wavelength, false, false) {
            // The copy carries a fresh id from the chained constructor, with parentId equal to
            // that new id. normalize is false there, so direction is kept exactly as given.
            this.status = original.status;
            this.mediumId = original.mediumId;
            this.objectId = original.objectId;
            this.sourceId = original.sourceId;
            this.propagatedTimes = original.propagatedTimes;
            this.generation = original.generation;
            this.lastTau = original.lastTau;
            this.opl = original.opl;
            this.selected = original.selected;
            this.saveHistory = original.saveHistory;
            if (saveHistory)
                rayHistory = original.rayHistory;
        }

        /// <summary>
        /// Exact copy, but no memory allocation
        /// </summary>
        public void Set (Ray original) {
            // Values are copied into the existing vectors. id and parentId keep this ray's values,
            // which lets Move advance a ray without changing its identity.
            this.position.Set(original.position);
            this.direction.Set(original.direction);

            this.flux = original.flux;
            this.wavelength = original.wavelength;

            this.status = original.status;
            this.mediumId = original.mediumId;
            this.objectId = original.objectId;
            this.sourceId = original.sourceId;
            this.propagatedTimes = original.propagatedTimes;
            this.generation = original.generation;
            this.lastTau = original.lastTau;
            this.opl = original.opl;
            this.selected = original.selected;
            this.saveHistory = original.saveHistory;
            if (saveHistory)
                rayHistory = original.rayHistory;
        }

        /// <summary>
        /// id and parentId start equal, so a ray not made by CreateChild is its own parent. nextId
        /// is static and shared by all rays.
        /// </summary>
        private void AssignId() {
            id = nextId;
            parentId = nextId;
            ++nextId;
        }

        private void ParentId(Ray org) {
            parentId = org.id;
        }

        private static uint nextId = 0;

        // position
        public Vector Position {
            get { return position; }
            set { position = value; }
        }

        // direction
        public Vector Direction {
            get { return direction; }
            set { direction = value; }
        }

        // outcome of last operation with ray
        public RayStatus Status {
            get { return status; }
            set { status = value; }
        }

        // optical flux
        public double Flux {
            get { return flux; }
            set { flux = value; }
        }

        // wavelength
        public double Wavelength {
            get { return wavelength; }
        }

        // medium id
        public int MediumId {
            get { return mediumId; }
            set { mediumId = value; }
        }

        // optical object id
        public int ObjectId {
            get { return objectId; }
            set { objectId = value; }
        }

        // source id
        public int SourceId {
            get { return sourceId; }
            set { sourceId = value; }
        }

        // how many rays have been created from a single root ray
        public int Generation {
            get { return generation; }
        }

        // last length of propagation
        public double LastTau {
            get { return lastTau; }
        }

        // optical path length (OPL) of the last propagation step
        public double Opl {
            get { return opl; }
        }

        // is ray selected?
        public bool Selected {
            get { return selected; }
            set { selected = value; }
        }

        // id
        public uint Id {
            get { return id; }
        }

        // is ray marked as alive?
        public bool Alive {
            // Any non-negative status counts as alive. Setting true gives RAY_CONTINUE and setting
            // false gives RAY_TERMINATED, replacing whatever status was there.
            get { return (int)status >= 0; }
            set { status = value ? RayStatus.RAY_CONTINUE : RayStatus.RAY_TERMINATED; }
        }

        // how many times has the ray been propagated
        public int PropagatedTimes {
            get { return propagatedTimes; }
        }
        /// <summary>
        /// Returns position vector of the ray at given length along direction vector
        /// </summary>
        public Vector GetPositionAt (double tau) {
            return position + direction * tau;
        }

        /// <summary>
        /// Transforms a ray by affine transform and returns it
        /// </summary>
        public Ray TransformForward (Affine af) {
            // Returns a transformed copy with a new id and leaves this ray untouched.
            Ray _this = new Ray(this);
            _this.position = af.ApplyTransformation(position, true);
            _this.direction = af.ApplyTransformation(direction, false);
            return _this;
        }

        /// <summary>
        /// Transforms a ray by inverse of affine transform and returns it
        /// </summary>
        public Ray TransformInverse (Affine af) {
            Ray _this = new Ray(this);
            _this.position = af.ApplyTransformationInverse(position, true);
            _this.direction = af.ApplyTransformationInverse(direction, false);
            return _this;
        }

        /// <summary>
        /// Applies affine transformation to the ray
        /// </summary>
        public void ApplyTransformationForward (Affine a) {
            // Changes this ray in place, unlike TransformForward.
            direction = a.ApplyTransformation(direction, false);
            position = a.ApplyTransformation(position, true);
        }

        /// <summary>
        /// Changes ray flux
        /// </summary>
        public void ChangeFlux (double coeff) {
            // calculate new flux
            double newFlux = flux * coeff;

            // if it is low enough, mark ray status as with absorbed ray
            if (newFlux < _FLUX_EPS)
                status = RayStatus.RAY_ABSORPTION;

            // else assign it
            else
                flux = newFlux;
        }

        /// <summary>
        /// Ray spawns it's child ray
        /// </summary>
        public void CreateChild (ref Ray ray_child) {
            // copy this ray to new ray
            ray_child = new Ray(this);

            // increment generation number by one
            ray_child.generation = generation + 1;

            // set parent id of new ray to this ray id
            ray_child.ParentId(this);
        }

        /// <summary>
        /// Set ray history
        /// </summary>
        public void SetHistory (int entryIdx, Vector direction, Vector position, double tau) {
            rayHistory.SetHistory(entryIdx, direction, position, tau);
        }

        /// <summary>
        /// Gets length of ray history
        /// </summary>
        public int GetHistoryLength () {
            return rayHistory.GetHistoryLength();
        }

        /// <summary>
        /// Gets object id entry
        /// </summary>
        public int GetObjectHistoryEntry (int entryIdx) {
            return rayHistory.GetObjectHistoryEntry(entryIdx);
        }
        /// <summary>
        /// Gets direction history entry
        /// </summary>
        public Vector GetDirectionHistoryEntry (int entryIdx) {
            return rayHistory.GetDirectionHistoryEntry(entryIdx);
        }
        /// <summary>
        /// Gets position history entry
        /// </summary>
        public Vector GetPositionHistoryEntry (int entryIdx) {
            return rayHistory.GetPositionHistoryEntry(entryIdx);
        }

        public static RayStatus GetDirectionRayTransmitted(Vector npar, Vector nperp, double sina, double n1, double n2, ref Vector direction) {
            double sqTrmTop, sqTrmBot;
            Vector trmPara = new Vector(), trmPerp = new Vector();
            // nR is the sine of the refracted angle by Snell's law. Above 1 there is no
            // transmitted ray, direction is left untouched and the status reports total internal
            // reflection.
            double nR = n1 / n2 * sina;

            if (nR > 1.0)
                return RayStatus.RAY_TIR_ABSORPTION;
            else {
                // (1 - x)(1 + x) equals 1 - x², so the two roots are the cosines of the refracted
                // and incident angles. npar is rescaled from one cosine to the other, and nperp by
                // n1/n2. Example: n1 = 1, n2 = 1.5, sina = 0.5 gives nR = 0.333, top 0.943, bottom
                // 0.866, an npar factor of 1.089 and an nperp factor of 0.667.
                sqTrmTop = Math.Sqrt((1.0 - nR) * (1.0 + nR));
                sqTrmBot = Math.Sqrt((1.0 - sina) * (1.0 + sina));
                trmPara = npar * (sqTrmTop / sqTrmBot);
                trmPerp = nperp * (n1 / n2);
                direction = trmPara + trmPerp;

                return RayStatus.RAY_TRANSMISSION;
            }
        }

        /// <summary>
        /// Returns direction ray when reflected
        /// </summary>
        public static RayStatus GetDirectionRayReflected(Ray ray, Vector normal, double n1, double n2, ref Vector direction) {
            Vector npar = new Vector(), nperp = new Vector();
            double sina;
            sina = Vector.DecomposePerpPar(ray.Direction, normal, ref npar, ref nperp);

            return GetDirectionRayReflected(npar, nperp, sina, n1, n2, ref direction);
        }

        /// <summary>
        /// Returns direction ray when reflected (when angles are calculated)
        /// </summary>
        public static RayStatus GetDirectionRayReflected(Vector npar, Vector nperp, double sina, double n1, double n2, ref Vector direction) {
            // direction is always set, with npar negated and nperp kept. The status only tells
            // total internal reflection apart from ordinary reflection.
            double nR = n1 / n2 * sina;
            direction = nperp - npar;

            if (nR > 1.0)
                return RayStatus.RAY_TIR;
            else
                return RayStatus.RAY_REFLECTION;
        }

        /// <summary>
        /// Reverses ray direction
        /// </summary>
        public void ReverseDir () {
            direction = -direction;
        }

        /// <summary>
        /// Shifts a ray for vector by
        /// </summary>
        public void Shift (Vector by) {
            position += by;
        }

        /// <summary>
        /// Shifts a ray to position to
        /// </summary>
        public void ShiftTo (Vector to) {
            Vector shiftBy = Vector.DistanceTo(position, to);
            Shift(shiftBy);
        }

        /// <summary>
        /// Aims the ray in a direction
        /// </summary>
        public void Aim (Vector newDirection) {
            direction = newDirection;
        }

        /// <summary>
        /// Coordinates other than A, B and C leave the ray unchanged.
        /// </summary>
        public void Rotate(Coordinate c, double angle) {
            switch (c) {
                case Coordinate.coordA:
                    RotateX(angle);
                    break;
                case Coordinate.coordB:
                    RotateY(angle);
                    break;
                case Coordinate.coordC:
                    RotateZ(angle);
                    break;
            }
        }

        /// <summary>
        /// Rotates a ray around origin and X axis by angle
        /// </summary>
        public void RotateX (double angle) {
            // The rotation is about the origin, so position moves as well as direction.
            Affine RotatX = new Affine();
            RotatX.RotateX(angle);
            ApplyTransformationForward(RotatX);
        }

        /// <summary>
        /// Rotates a ray around origin and Y axis by angle
        /// </summary>
        public void RotateY (double angle) {
            Affine RotatY = new Affine();
            RotatY.RotateY(angle);
            ApplyTransformationForward(RotatY);
        }

        /// <summary>
        /// Rotates a ray around origin and Z axis by angle
        /// </summary>
        public void RotateZ (double angle) {
            Affine RotatZ = new Affine();
            RotatZ.RotateZ(angle);
            ApplyTransformationForward(RotatZ);
        }

        /// <summary>
        /// Propagates a ray by length tau. The value n is used for (OPL) calculation, kappa for absorption (if it is greater than _TAU_EPS)
        /// </summary>
        public Ray Propagate (double tau, double n, double kappa) {
            // Works on a copy that gets a new id, so the caller's ray is unchanged; Move copies
            // the result back. With kappa = 0.1 and tau = 2 the flux factor is exp(-0.2), about
            // 0.819. A result under _FLUX_EPS marks the ray absorbed and keeps the old flux.
            Ray _this = new Ray(this);
            // set new position
            _this.position = GetPositionAt(tau);

            // change flux if absorption is significant (kappa > _TAU_EPS)
            if (Math.Abs(kappa) > _TAU_EPS)
                _this.ChangeFlux(Math.Exp(-kappa * tau));

            _this.propagatedTimes++;

            // record last length
            _this.lastTau = tau;
            // calculate last optical path
            _this.opl = tau * n;
            // lastTau and opl hold only this step and do not add up over steps. For example, tau 2
            // with n 1.5 gives lastTau 2 and opl 3.
            return _this;
        }
        /// <summary>
        /// Moves a ray (propagates a ray) by length along direction vector, using refractive index n and absorption coefficient k
        /// </summary>
        public double Move (double by, double n, double k=0.0) {
            // Returns the optical path of this step only.
            Set(Propagate(by, n, k));
            return opl;
        }

        // coords: 0 = A, 1 = B, 2 = C
        public double MoveTo (Coordinate c, double to, double n, double k=0.0) {
            // The step is the length that brings the chosen coordinate to the target. For example,
            // position.Z = 2, direction.Z = 0.5 and to = 5 give 6. An unknown coordinate leaves
            // the length at 0, and Move still counts a propagation.
            double byLength = 0;
            switch (c) {
                case Coordinate.coordA:
                    byLength = SimpleMath.DivideSafe(to - position.X, direction.X);
                    break;
                case Coordinate.coordB:
                    byLength = SimpleMath.DivideSafe(to - position.Y, direction.Y);
                    break;
                case Coordinate.coordC:
                    byLength = SimpleMath.DivideSafe(to - position.Z, direction.Z);
                    break;
            }
            return Move(byLength, n, k);
        }

    }

}
