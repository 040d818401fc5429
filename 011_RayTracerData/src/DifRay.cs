/*
 * Models a ray whose position and direction are DifVector values built from Difvar components,
 * each carrying a value (V) and a derivative array (Dv), so that derivatives with respect to two
 * start parameters travel with the ray. The constructors choose those parameters: the direction
 * components a and b (difAB) or the start point x and y (difXY). Propagate, MoveBy and MoveTo move
 * the ray. ChangeFlux scales the flux and marks absorption. The CalculateIrradiance methods turn
 * the position's Jacobian_XY into an irradiance. Copies made through the copy constructor or Set
 * share the randomValues array and, when history is kept, the DifRayHistory object with the
 * original. The static GetDirection methods compute refracted and reflected directions from a
 * normal decomposition.
 */
using RTMath;
using System;
using System.IO;

namespace RayTracerData
{
	public class DifRay
	{
		/// <summary>
		/// Same value as the literal threshold that ChangeFlux compares against.
		/// </summary>
		public const double _FLUX_EPS = 1.0E-15;
		public const double _TAU_EPS = 1.0E-10;
		/// <summary>
		/// Read only while a constructor runs, to size randomValues, so at construction it is still
		/// 10; changing it later does not resize an existing array.
		/// </summary>
		public int maxPropagations = 10;
		private RayStatus status;
		protected DifVector position;
		protected DifVector direction;
		private Vector startposition;
		private Vector startdirection;
		private double flux;
		private double wavelength;
		private int mediumId;
		private int objectId;
		private int sourceId;
		private int propagatedTimes;
		private int generation;
		private DifType diftype;
		/// <summary>
		/// History is created when save_history is passed to the six-component constructor or
		/// new_history to the copy constructor; otherwise rayHistory stays null.
		/// </summary>
		public bool saveHistory;
		/// <summary>
		/// The copy constructor and Set hand over this same array reference, so a ray and its
		/// copies write into one shared buffer.
		/// </summary>
		public double[] randomValues;
		public RayType rayType;
		private DifRayHistory rayHistory;
		public RayType RayType
		{
			get
			{
				return this.rayType;
			}
			set
			{
				this.rayType = value;
			}
		}
		public RayStatus Status
		{
			get
			{
				return this.status;
			}
			set
			{
				this.status = value;
			}
		}
		public DifRayHistory RayHistory
		{
			get
			{
				return this.rayHistory;
			}
			set
			{
				this.rayHistory = value;
			}
		}
		public DifVector Position
		{
			get
			{
				return this.position;
			}
			set
			{
				this.position = value;
			}
		}
		public DifType DifType
		{
			get
			{
				return this.diftype;
			}
			set
			{
				this.diftype = value;
			}
		}
		public DifVector Direction
		{
			get
			{
				return this.direction;
			}
			set
			{
				this.direction = value;
			}
		}
		public Vector Startposition
		{
			get
			{
				return this.startposition;
			}
			set
			{
				this.startposition = value;
			}
		}
		public Vector Startdirection
		{
			get
			{
				return this.startdirection;
			}
			set
			{
				this.startdirection = value;
			}
		}
		public double Flux
		{
			get
			{
				return this.flux;
			}
			set
			{
				this.flux = value;
			}
		}
		public double Wavelength
		{
			get
			{
				return this.wavelength;
			}
		}
		public int MediumId
		{
			get
			{
				return this.mediumId;
			}
			set
			{
				this.mediumId = value;
			}
		}
		public int ObjectId
		{
			get
			{
				return this.objectId;
			}
			set
			{
				this.objectId = value;
			}
		}
		public int SourceId
		{
			get
			{
				return this.sourceId;
			}
			set
			{
				this.sourceId = value;
			}
		}
		public int Generation
		{
			get
			{
				return this.generation;
			}
		}
		/// <summary>
		/// A ray counts as alive when the status enum's integer value is non-negative. The setter
		/// stores only RAY_ALIVE or RAY_DEAD, so it replaces any more specific status such as
		/// RAY_ABSORPTION.
		/// </summary>
		public bool IsAlive
		{
			get
			{
				return (int)this.status >= 0;
			}
			set
			{
				this.status = (value ? RayStatus.RAY_ALIVE : RayStatus.RAY_DEAD);
			}
		}
		public int PropagatedTimes
		{
			get
			{
				return this.propagatedTimes;
			}
		}
		/// <summary>
		/// Every predicate takes (DifRay, double). The id and count predicates further down convert
		/// the integer to double and test exact equality, so 2.0 matches and 2.5 never does.
		/// </summary>
		public static bool IsXGreater(DifRay r, double x)
		{
			return r.Position.X > x;
		}
		public static bool IsXLower(DifRay r, double x)
		{
			return r.Position.X < x;
		}
		public static bool IsYGreater(DifRay r, double x)
		{
			return r.Position.Y > x;
		}
		public static bool IsYLower(DifRay r, double x)
		{
			return r.Position.Y < x;
		}
		public static bool IsZGreater(DifRay r, double x)
		{
			return r.Position.Z > x;
		}
		public static bool IsZLower(DifRay r, double x)
		{
			return r.Position.Z < x;
		}
		public static bool IsAGreater(DifRay r, double x)
		{
			return r.Direction.X > x;
		}
		public static bool IsALower(DifRay r, double x)
		{
			return r.Direction.X < x;
		}
		public static bool IsBGreater(DifRay r, double x)
		{
			return r.Direction.Y > x;
		}
		public static bool IsBLower(DifRay r, double x)
		{
			return r.Direction.Y < x;
		}
		public static bool IsCGreater(DifRay r, double x)
		{
			return r.Direction.Z > x;
		}
		public static bool IsCLower(DifRay r, double x)
		{
			return r.Direction.Z < x;
		}
		public static bool IsFluxGreater(DifRay r, double x)
		{
			return r.Flux > x;
		}
		public static bool IsFluxLower(DifRay r, double x)
		{
			return r.Flux < x;
		}
		public static bool IsWavelengthGreater(DifRay r, double x)
		{
			return r.Wavelength > x;
		}
		public static bool IsWavelengthLower(DifRay r, double x)
		{
			return r.Wavelength < x;
		}
		public static bool IsPropagated(DifRay r, double n)
		{
			return (double)r.PropagatedTimes == n;
		}
		public static bool IsInMedium(DifRay r, double n)
		{
			return (double)r.MediumId == n;
		}
		public static bool IsOnObject(DifRay r, double n)
		{
			return (double)r.ObjectId == n;
		}
		public static bool ComesFromSource(DifRay r, double n)
		{
			return (double)r.SourceId == n;
		}
		/// <summary>
		/// Returns 0 when Jacobian_XY is exactly zero. Otherwise flux/|J| is weighted according to
		/// the parametrisation, using the start direction (a, b, c) captured at construction. In
		/// azimuth-zenith the factor is (1+c)²/4, so c=1 gives 1 and c=0 gives 0.25. In
		/// meridian-equatorial it is sqrt(a²+b²). In parallelepiped, the default, the result is
		/// flux/|J·c|: flux 2, J 0.5, c 0.8 gives 5, and c=0 gives 0.
		/// </summary>
		public double CalculateIrradiance_AB(Parametrisation parametrisation = Parametrisation.PARAM_PARALLELPIPED)
		{
			if (this.position.Jacobian_XY == 0.0)
			{
				return 0.0;
			}
			switch (parametrisation)
			{
			case Parametrisation.PARAM_ASIMUTH_ZENIT:
				return this.flux / Math.Abs(this.position.Jacobian_XY) * (1.0 + this.startdirection.Z) * (1.0 + this.startdirection.Z) / 4.0;
			case Parametrisation.PARAM_MERIDIAN_EQUATORIAL:
				return this.flux / Math.Abs(this.position.Jacobian_XY) * Math.Sqrt(this.startdirection.X * this.startdirection.X + this.startdirection.Y * this.startdirection.Y);
			case Parametrisation.PARAM_PARALLELPIPED:
			default:
				if (this.startdirection.Z == 0.0)
				{
					return 0.0;
				}
				return this.flux / Math.Abs(this.position.Jacobian_XY * this.startdirection.Z);
			}
		}
		/// <summary>
		/// Same result as the overload above. jacobi is always set from the parallelepiped form
		/// 1/|J·c| whatever parametrisation is chosen, and it is set before the zero check, so a
		/// zero J or c leaves it at +Infinity under double division.
		/// </summary>
		public double CalculateIrradiance_AB(ref double jacobi, Parametrisation parametrisation = Parametrisation.PARAM_PARALLELPIPED)
		{
			jacobi = 1.0 / Math.Abs(this.position.Jacobian_XY * this.startdirection.Z);
			if (this.position.Jacobian_XY == 0.0)
			{
				return 0.0;
			}
			switch (parametrisation)
			{
			case Parametrisation.PARAM_ASIMUTH_ZENIT:
				return this.flux / Math.Abs(this.position.Jacobian_XY) * (1.0 + this.startdirection.Z) * (1.0 + this.startdirection.Z) / 4.0;
			case Parametrisation.PARAM_MERIDIAN_EQUATORIAL:
				return this.flux / Math.Abs(this.position.Jacobian_XY) * Math.Sqrt(this.startdirection.X * this.startdirection.X + this.startdirection.Y * this.startdirection.Y);
			case Parametrisation.PARAM_PARALLELPIPED:
			default:
				if (this.startdirection.Z == 0.0)
				{
					return 0.0;
				}
				return this.flux / Math.Abs(this.position.Jacobian_XY * this.startdirection.Z);
			}
		}
		/// <summary>
		/// The irradiance is the flux times |1/J|; flux 2 with J = -4 gives 0.5.
		/// </summary>
		public double CalculateIrradiance_XY()
		{
			if (this.position.Jacobian_XY == 0.0)
			{
				return 0.0;
			}
			return this.flux * Math.Abs(1.0 / this.position.Jacobian_XY);
		}
		/// <summary>
		/// Leaves this ray unchanged and returns a moved copy, which shares history and
		/// randomValues with this ray. For |kappa| above 1e-14 the copy's flux is scaled by
		/// exp(-kappa·tau): flux 1, kappa 2, tau 1 gives about 0.135. If the scaled flux falls
		/// below 1e-15, the copy is marked absorbed instead. The copy's propagation count goes up
		/// by one.
		/// </summary>
		public DifRay Propagate(Difvar tau, double kappa = 0.0)
		{
			DifRay difRay = new DifRay(this, false);
			difRay.position = this.GetPositionAt(tau);
			if (Math.Abs(kappa) > 1E-14)
			{
				difRay.ChangeFlux(Difvar.Exp(-kappa * tau));
			}
			difRay.propagatedTimes++;
			return difRay;
		}
		/// <summary>
		/// Flips only the current direction; the stored start direction is kept.
		/// </summary>
		public void Reverse()
		{
			this.direction = -this.direction;
		}
		/// <summary>
		/// Stores a new DifVector built from the argument rather than the argument itself.
		/// </summary>
		public void MoveTo(DifVector _position)
		{
			this.position = new DifVector(_position);
		}
		public void MoveBy(Difvar tau)
		{
			this.position = this.GetPositionAt(tau);
		}
		/// <summary>
		/// The start position and direction are taken before normalization, so Startdirection keeps
		/// the length d had. rayType is not set here.
		/// </summary>
		public DifRay(DifVector p, DifVector d, double fl = 1.0, double wavl = 0.0, bool normalize = true)
		{
			this.status = RayStatus.RAY_NEW;
			this.position = new DifVector(p);
			this.direction = new DifVector(d);
			this.startposition = this.position.Vector;
			this.startdirection = this.direction.Vector;
			this.mediumId = 0;
			this.flux = fl;
			this.wavelength = wavl;
			this.objectId = -1;
			this.sourceId = -1;
			this.propagatedTimes = 0;
			this.generation = 0;
			this.diftype = DifType.difNone;
			if (normalize)
			{
				this.direction = this.direction.Unit;
			}
			if (this.saveHistory)
			{
				this.rayHistory = new DifRayHistory();
			}
			this.randomValues = new double[this.maxPropagations];
		}
		/// <summary>
		/// In difAB mode, a and b carry the derivatives and c is rebuilt as ±sqrt(1 - a² - b²).
		/// Only c's sign is used: positive c gives the positive root, zero or negative c the
		/// negative one. For example a=0.6, b=0 and any c &gt; 1e-14 gives 0.8. In difXY mode, x
		/// and y carry the derivatives and the other four components are constants. Any other
		/// DifType throws.
		/// </summary>
		public DifRay(double x, double y, double z, double a, double b, double c, double fl = 1.0, double wavl = 0.0, bool save_history = false, DifType dif_type = DifType.difAB, RayType type = RayType.variedRay, bool normalize = true, bool newindependent = true)
		{
			this.status = RayStatus.RAY_NEW;
			if (dif_type == DifType.difAB)
			{
				Difvar difvar = new Difvar(x, false);
				Difvar difvar2 = new Difvar(y, false);
				Difvar difvar3 = new Difvar(z, false);
				Difvar difvar4 = new Difvar(a, newindependent);
				Difvar difvar5 = new Difvar(b, newindependent);
				// Without new independents, the derivative slots are seeded by hand when Difvar.Nv
				// is 2: the first parameter's slot of a and the second's slot of b are set to 1.
				if (!newindependent && Difvar.Nv == 2.0)
				{
					difvar4.Dv[0] = 1.0;
					difvar5.Dv[1] = 1.0;
				}
				Difvar difvar6;
				if (c > 1E-14)
				{
					difvar6 = Difvar.Sqrt(1.0 - (difvar4 * difvar4 + difvar5 * difvar5));
				}
				else
				{
					difvar6 = -Difvar.Sqrt(1.0 - (difvar4 * difvar4 + difvar5 * difvar5));
				}
				this.position = new DifVector(difvar, difvar2, difvar3);
				this.direction = new DifVector(difvar4, difvar5, difvar6);
				// Start vectors are captured before the optional normalization below.
				this.startposition = this.position.Vector;
				this.startdirection = this.direction.Vector;
				this.diftype = dif_type;
			}
			else
			{
				if (dif_type != DifType.difXY)
				{
					throw new Exception("Differentiation Method not specified!");
				}
				Difvar difvar = new Difvar(x, newindependent);
				Difvar difvar2 = new Difvar(y, newindependent);
				if (!newindependent && Difvar.Nv == 2.0)
				{
					difvar.Dv[0] = 1.0;
					difvar2.Dv[1] = 1.0;
				}
				Difvar difvar3 = new Difvar(z, false);
				Difvar difvar4 = new Difvar(a, false);
				Difvar difvar5 = new Difvar(b, false);
				Difvar difvar6 = new Difvar(c, false);
				this.position = new DifVector(difvar, difvar2, difvar3);
				this.direction = new DifVector(difvar4, difvar5, difvar6);
				this.startposition = this.position.Vector;
				this.startdirection = this.direction.Vector;
				this.diftype = dif_type;
			}
			this.mediumId = 0;
			this.flux = fl;
			this.wavelength = wavl;
			this.objectId = -1;
			this.sourceId = -1;
			this.propagatedTimes = 0;
			this.generation = 0;
			if (normalize)
			{
				this.direction = this.direction.Unit;
			}
			if (save_history)
			{
				this.saveHistory = true;
				this.rayHistory = new DifRayHistory();
			}
			this.rayType = type;
			this.randomValues = new double[this.maxPropagations];
		}
		/// <summary>
		/// Starts at (x, y, 0) pointing along +Z, tilts by theta about Y, then turns by phi about
		/// Z. Each rotation is applied only when its angle is above 0, so negative angles are
		/// ignored. The flux is scaled by cos(theta): fl 1 and theta π/3 give 0.5. The start
		/// direction is taken after the rotations.
		/// </summary>
		public DifRay(double phi, double theta, double x, double y, double fl = 1.0, double wavl = 0.0, bool normalize = true, bool newindependent = true, RayType type = RayType.seedRay)
		{
			this.status = RayStatus.RAY_NEW;
			Difvar difvar = new Difvar(x, newindependent);
			Difvar difvar2 = new Difvar(y, newindependent);
			if (!newindependent && Difvar.Nv == 2.0)
			{
				difvar.Dv[0] = 1.0;
				difvar2.Dv[1] = 1.0;
			}
			Difvar difvar3 = new Difvar(0.0, false);
			Difvar difvar4 = new Difvar(0.0, false);
			Difvar difvar5 = new Difvar(0.0, false);
			Difvar difvar6 = new Difvar(1.0, false);
			this.position = new DifVector(difvar, difvar2, difvar3);
			this.direction = new DifVector(difvar4, difvar5, difvar6);
			if (theta > 0.0)
			{
				Affine affine = new Affine();
				affine.RotateY(theta);
				this.direction = affine.ApplyTransformation(this.direction, false);
			}
			if (phi > 0.0)
			{
				Affine affine = new Affine();
				affine.RotateZ(phi);
				this.direction = affine.ApplyTransformation(this.direction, false);
			}
			this.startposition = this.position.Vector;
			this.startdirection = this.direction.Vector;
			this.mediumId = 0;
			this.flux = fl * Math.Cos(theta);
			this.wavelength = wavl;
			this.objectId = -1;
			this.sourceId = -1;
			this.propagatedTimes = 0;
			this.generation = 0;
			this.diftype = DifType.difXY;
			if (normalize)
			{
				this.direction = this.direction.Unit;
			}
			if (this.saveHistory)
			{
				this.rayHistory = new DifRayHistory();
			}
			this.rayType = type;
			this.randomValues = new double[this.maxPropagations];
		}
		/// <summary>
		/// Chains to the DifVector constructor without normalization, then overwrites status, ids,
		/// counters and start vectors with the original's. randomValues is the same array as the
		/// original's. With new_history false, the history object is shared when the original keeps
		/// one and left null otherwise; with true, a fresh empty history is started.
		/// </summary>
		public DifRay(DifRay original, bool new_history = false) : this(original.position, original.direction, original.flux, original.wavelength, false)
		{
			this.status = original.status;
			this.mediumId = original.mediumId;
			this.objectId = original.objectId;
			this.sourceId = original.sourceId;
			this.propagatedTimes = original.propagatedTimes;
			this.generation = original.generation;
			this.startposition = original.Startposition;
			this.startdirection = original.Startdirection;
			this.diftype = original.diftype;
			this.randomValues = original.randomValues;
			this.rayType = original.rayType;
			if (!new_history)
			{
				if (original.saveHistory)
				{
					this.rayHistory = original.rayHistory;
					this.saveHistory = true;
					return;
				}
				this.saveHistory = false;
				return;
			}
			else
			{
				this.rayHistory = new DifRayHistory();
				this.saveHistory = true;
			}
		}
		/// <summary>
		/// Copies in place through DifVector.Set, keeping this ray's own vector objects. The
		/// history object and randomValues become shared references; the saveHistory flag is not
		/// copied.
		/// </summary>
		public void Set(DifRay original)
		{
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
			this.startposition = original.Startposition;
			this.startdirection = original.Startdirection;
			this.diftype = original.diftype;
			this.rayHistory = original.RayHistory;
			this.rayType = original.RayType;
			this.randomValues = original.randomValues;
		}
		/// <summary>
		/// Returns a new point and does not move the ray. tau is a distance only when the direction
		/// has unit length.
		/// </summary>
		public DifVector GetPositionAt(Difvar tau)
		{
			return this.position + this.direction * tau;
		}
		/// <summary>
		/// Returns a transformed copy. The point is passed to the Affine with true and the
		/// direction with false, and TransformInverse mirrors this.
		/// </summary>
		public DifRay TransformForward(Affine af)
		{
			return new DifRay(this, false)
			{
				position = af.ApplyTransformation(this.position, true),
				direction = af.ApplyTransformation(this.direction, false)
			};
		}
		public DifRay TransformInverse(Affine af)
		{
			return new DifRay(this, false)
			{
				position = af.ApplyTransformationInverse(this.position, true),
				direction = af.ApplyTransformationInverse(this.direction, false)
			};
		}
		/// <summary>
		/// Rotates direction and position in place with the same Affine.
		/// </summary>
		public void RotateX(double angle)
		{
			Affine affine = new Affine();
			affine.RotateX(angle);
			this.direction = affine.ApplyTransformation(this.direction, false);
			this.position = affine.ApplyTransformation(this.position, true);
		}
		public void RotateY(double angle)
		{
			Affine affine = new Affine();
			affine.RotateY(angle);
			this.direction = affine.ApplyTransformation(this.direction, false);
			this.position = affine.ApplyTransformation(this.position, true);
		}
		public void RotateZ(double angle)
		{
			Affine affine = new Affine();
			affine.RotateZ(angle);
			this.direction = affine.ApplyTransformation(this.direction, false);
			this.position = affine.ApplyTransformation(this.position, true);
		}
		public void CreateChild(ref DifRay ray_child)
		{
			// The child is a new copy of this ray, one generation further on; this ray is left as it
			// was.
			ray_child = new DifRay(this);
			ray_child.generation++;
		}
		/// <summary>
		/// Only the coefficient's value V is used; its derivatives are dropped. If the product is
		/// below 1e-15 (negative products included), the status becomes RAY_ABSORPTION and the old
		/// flux is kept. For example, 1e-10 × 1e-6 = 1e-16 triggers absorption.
		/// </summary>
		public void ChangeFlux(Difvar coeff)
		{
			double num = this.flux * coeff.V;
			if (num < 1E-15)
			{
				this.status = RayStatus.RAY_ABSORPTION;
				return;
			}
			this.flux = num;
		}
		/// <summary>
		/// Compares the current value, cast to Vector, by Euclidean distance, strictly below eps.
		/// </summary>
		public bool PositionIsEqual(Vector _position, double eps)
		{
			return ((Vector)this.position - _position).Length < eps;
		}
		public bool DirectionIsEqual(Vector _direction, double eps)
		{
			return ((Vector)this.direction - _direction).Length < eps;
		}
		public bool StartpositionIsEqual(Vector _position, double eps)
		{
			return (this.startposition - _position).Length < eps;
		}
		public bool StartdirectionIsEqual(Vector _direction, double eps)
		{
			return (this.startdirection - _direction).Length < eps;
		}
		/// <summary>
		/// Compares current and start position and direction only; flux, wavelength, ids and status
		/// are ignored.
		/// </summary>
		public bool RayIsEqual(DifRay ray, double eps)
		{
			return this.PositionIsEqual((Vector)ray.Position, eps) && this.DirectionIsEqual((Vector)ray.Direction, eps) && this.StartpositionIsEqual(ray.Startposition, eps) && this.StartdirectionIsEqual(ray.Startdirection, eps);
		}
		/// <summary>
		/// Writes position, direction and flux followed by two literal zeros. Each number uses the
		/// current culture's ToString, unlike ToString below, which formats flux and wavelength
		/// with the invariant culture.
		/// </summary>
		public string ToASAP()
		{
			string format = "  {0} {1} {2} {3} {4} {5} {6} 0 0";
			object[] array = new object[7];
			array[0] = this.Position.X.ToString();
			array[1] = this.Position.Y.ToString();
			array[2] = this.Position.Z.ToString();
			array[3] = this.Direction.X.ToString();
			array[4] = this.Direction.Y.ToString();
			array[5] = this.Direction.Z.ToString();
			array[6] = this.Flux.ToString();
			return string.Format(format, array);
		}
		public override string ToString()
		{
			System.Globalization.CultureInfo invariantCulture = System.Globalization.CultureInfo.InvariantCulture;
			string format = " pos = {0}\n dir = {1}\n flux = {2}, wavl = {3}, status = {4}\n mid = {5}, oid = {6}, nprop = {7}";
			object[] array = new object[8];
			array[0] = (Vector)this.Position;
			array[1] = (Vector)this.Direction;
			array[2] = this.Flux.ToString("0.00", invariantCulture);
			array[3] = this.Wavelength.ToString("0.00", invariantCulture);
			array[4] = this.Status;
			array[5] = this.MediumId;
			array[6] = this.ObjectId;
			array[7] = this.PropagatedTimes;
			return string.Format(format, array);
		}
		/// <summary>
		/// This and the history getters below call rayHistory directly, so a NullReferenceException
		/// is thrown when no history was created.
		/// </summary>
		public void SetHistory(int objectIdx, RayStatus rayStatus, Vector direction, Vector position)
		{
			this.rayHistory.SetHistory(objectIdx, rayStatus, direction, position);
		}
		public int GetHistoryLength()
		{
			return this.rayHistory.GetHistoryLength();
		}
		public int GetObjectHistoryEntry(int entryIdx)
		{
			return this.rayHistory.GetObjectHistoryEntry(entryIdx);
		}
		public RayStatus GetStatusHistoryEntry(int entryIdx)
		{
			return this.rayHistory.GetStatusHistoryEntry(entryIdx);
		}
		public Vector GetDirectionHistoryEntry(int entryIdx)
		{
			return this.rayHistory.GetDirectionHistoryEntry(entryIdx);
		}
		public Vector GetPositionHistoryEntry(int entryIdx)
		{
			return this.rayHistory.GetPositionHistoryEntry(entryIdx);
		}
		/// <summary>
		/// Returns -1 when the history is empty.
		/// </summary>
		public int GetLastHittedObject()
		{
			int result = -1;
			if (this.GetHistoryLength() > 0)
			{
				result = this.rayHistory.GetLastObjectIdx();
			}
			return result;
		}
		/// <summary>
		/// Opens the file in append mode and writes four sections, each walking all entries; index
		/// i refers to the same event in every section.
		/// </summary>
		public void PrintHistory(string file_name)
		{
			StreamWriter streamWriter = new StreamWriter(file_name, true);
			int historyLength = this.GetHistoryLength();
			streamWriter.WriteLine("----------------------------------------------------------------------------------\n");
			streamWriter.WriteLine("Object History");
			streamWriter.WriteLine("----------------------------------------------------------------------------------\n");
			streamWriter.WriteLine("Hitted Objects");
			for (int i = 0; i < historyLength; i++)
			{
				streamWriter.WriteLine(this.GetObjectHistoryEntry(i).ToString());
			}
			streamWriter.WriteLine("\n");
			streamWriter.WriteLine("Object Status");
			for (int i = 0; i < historyLength; i++)
			{
				streamWriter.WriteLine(this.GetStatusHistoryEntry(i).ToString());
			}
			streamWriter.WriteLine("\n");
			streamWriter.WriteLine("Object Directions");
			for (int i = 0; i < historyLength; i++)
			{
				streamWriter.WriteLine(this.GetDirectionHistoryEntry(i).ToString());
			}
			streamWriter.WriteLine("\n");
			streamWriter.WriteLine("Object Positions");
			for (int i = 0; i < historyLength; i++)
			{
				streamWriter.WriteLine(this.GetPositionHistoryEntry(i).ToString());
			}
			streamWriter.WriteLine("\n");
			streamWriter.Close();
		}
		/// <summary>
		/// Keeps only the plain position, direction, flux and wavelength; derivatives, ids, status
		/// and history are not carried over.
		/// </summary>
		public Ray GetConventionalRay()
		{
			Vector position = this.Position.Vector;
			Vector direction = this.Direction.Vector;
			double wavelength = this.wavelength;
			double flux = this.flux;
			return new Ray(position, direction, flux, wavelength, true, false);
		}
		/// <summary>
		/// Applies Snell's law: s = (n1/n2)·sina. When the value of s exceeds 1, it returns
		/// RAY_TIR_ABSORPTION and leaves direction untouched. Otherwise npar is scaled by
		/// cosβ/cosα, with each cosine computed as sqrt((1-x)(1+x)), nperp is scaled by n1/n2, and
		/// the two are summed. For n1=1, n2=1.5, sina=0.6: s=0.4 and the npar factor is 0.9165/0.8
		/// ≈ 1.146.
		/// </summary>
		public static RayStatus GetDirectionRayTransmitted(DifVector npar, DifVector nperp, Difvar sina, double n1, double n2, ref DifVector direction)
		{
			DifVector difVector = new DifVector();
			DifVector difVector2 = new DifVector();
			Difvar difvar = n1 / n2 * sina;
			if (difvar > 1.0)
			{
				return RayStatus.RAY_TIR_ABSORPTION;
			}
			Difvar difvar2 = Difvar.Sqrt((1.0 - difvar) * (1.0 + difvar));
			Difvar difvar3 = Difvar.Sqrt((1.0 - sina) * (1.0 + sina));
			difVector = npar * (difvar2 / difvar3);
			difVector2 = nperp * (n1 / n2);
			direction = difVector + difVector2;
			return RayStatus.RAY_TRANSMISSION;
		}
		/// <summary>
		/// Splits the ray's direction against the normal, then applies the component overload.
		/// </summary>
		public static RayStatus GetDirectionRayReflected(DifRay ray, DifVector normal, double n1, double n2, ref DifVector direction)
		{
			DifVector npar = new DifVector();
			DifVector nperp = new DifVector();
			Difvar sina = DifVector.DecomposePerpPar(ray.Direction, normal, ref npar, ref nperp);
			return DifRay.GetDirectionRayReflected(npar, nperp, sina, n1, n2, ref direction);
		}
		/// <summary>
		/// Negates the npar part. direction is written before the check, so it is set even when
		/// RAY_TIR is returned; n1=1.5, n2=1, sina=0.8 gives 1.2 and so RAY_TIR.
		/// </summary>
		public static RayStatus GetDirectionRayReflected(DifVector npar, DifVector nperp, Difvar sina, double n1, double n2, ref DifVector direction)
		{
			Difvar difvar = n1 / n2 * sina;
			direction = nperp - npar;
			if (difvar > 1.0)
			{
				return RayStatus.RAY_TIR;
			}
			return RayStatus.RAY_REFLECTION;
		}
	}
}
