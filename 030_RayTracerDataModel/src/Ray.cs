namespace RayTracerDataModel
{
  using System;
  using System.Globalization;

  /**
   * The status of a ray. Negative values indicate a dead ray.
   */
  public enum RayStatus
  {
    /// <summary>
    /// Members below zero count as dead in IsAlive, so the sign of any new member decides whether a
    /// ray with it keeps being traced.
    /// </summary>
    RAY_IGNORE = 0,
    RAY_NEW = 1,
    RAY_TRANSMISSION = 2,
    RAY_REFLECTION = 3,
    RAY_ABSORPTION = -3,
    RAY_TIR = 4,
    RAY_TIR_ABSORPTION = -2,
    RAY_WRONG_SIDE = -4,
    RAY_MISSED = -10,
    RAY_LOOPED = -13,
    RAY_ERROR = -30,
    RAY_WRONG_IFACE = -31,
    RAY_KILLED = -20,
    RAY_PARENT_DEAD = -21,
    RAY_OVER_GENERATION = -22,
    RAY_RESURRECTED = 20,
    RAY_TOUCHED = 30
  }

  /**
   * The parametrisations used to calculate the irradiance.
   */
  public enum Parametrisation
  {
    DirectionCosines = 0,
    StereographicCoordinates = 1,
    PolarCoordinates = 2,
    Position = 3
  }

  /**
  * Definition of the Ray structure.
  */
  public struct Ray
  {
    /**
     * The status of the Ray is specified by this enumeration type. Several modules calculates depending on the ray status.
     */
    private RayStatus status;

    /// <summary>
    /// Flux below this bound is treated as absorbed in ChangeFlux, and Propagate skips attenuation
    /// for |kappa| at or below it.
    /// </summary>
    public const double _FLUX_EPS = 1e-15;
    public const double _TAU_EPS = 1e-10;

    /**
     * Position of ray. This is a _3D vector with respect to global coordinates.
     */
    private DifVector position;
    /**
     * Direction of ray.
     */
    private DifVector direction;

    /**
     *  Backup the position of a ray before it undergoes any changes.
     */
    private Vector startposition;
    /**
     * Backup the direction of a ray before it undergoes any changes
     */
    private Vector startdirection;
    /**
     * Flux of Ray. Can be any positive double value.
     */
    private double flux;

    /**
     * Backup the initial flux.
     */
    private double startflux;
    /**
     * Wavelength of ray. Can be any positive double value All calculations for wavelength-dependent media require a wavelength.
     */
    private double wavelength;
    /**
     * Current mediumId of ray. Default is 0 which is the mediumId of an Universal Medium.
     */
    private int mediumId;

    /**
     * Id of the physical object, which the ray propagated through. Should initially be -1 for a new ray.
     */
    private int objectId;
    /**
     * Id of the source, which created this ray. Should initially be -1 for a new ray.
     */
   private int sourceId;
  

    /**
     * Amount of propagated times.
     */
    private int propagatedTimes;

    /**
     * Generation distance of ray (0: original mother ray; 1: first child, ...)
     */
    private int generation;

    /**
     * Outgoing constructor
     */
    public Ray(DifVector p, DifVector d, double fl = 1.0, double wavl = 0.0, bool normalize = true)
    {
      status = RayStatus.RAY_NEW;
      // Position and direction are copied so that later changes to the caller's vectors do not
      // reach this ray.
      position = new DifVector(p);
      direction = new DifVector(d);
      // The start values are stored before normalisation, so startdirection keeps the unnormalised
      // input.
      startposition = position.Vector;
      startdirection = direction.Vector;
      mediumId = 0;
      flux = fl;
      startflux = flux;
      wavelength = wavl;
      objectId = -1;
      sourceId = -1;
      propagatedTimes = 0;
      generation = 0;

      if (normalize) direction = direction.Unit;
    }

    /**
     * Outgoing constructor. Normalized the direction to unity.
     */
    public Ray(double x, double y, double z, double a, double b, double fl = 1.0, double wavl = 0.0, 
      bool normalize = true, bool newindependent = true, bool c_negative = false)
    {
      status = RayStatus.RAY_NEW;
      Difvar _x = new Difvar(x, false);
      Difvar _y = new Difvar(y, false);
      Difvar _z = new Difvar(z, false);
      Difvar _a = new Difvar(a, newindependent);
      Difvar _b = new Difvar(b, newindependent);

      // With Nv == 2 and no new independents, a and b become the two seed variables by hand: da/da
      // = 1 in slot 0, db/db = 1 in slot 1.
      if(!newindependent && Difvar.Nv == 2)
      {
        _a.Dv[0] = 1.0;
        _b.Dv[1] = 1.0;
      }

      Difvar _c;
      if (!c_negative)
        _c = Difvar.Sqrt(1.0 - (_a * _a + _b * _b));
      else
        _c = -Difvar.Sqrt(1.0 - (_a * _a + _b * _b));
        
      position = new DifVector(VectorType.POINT, _x, _y, _z);
      direction = new DifVector(VectorType.VECTOR, _a, _b, _c);
      startposition = position.Vector;
      startdirection = direction.Vector;
      mediumId = 0;
      flux = fl;
      startflux = flux;
      wavelength = wavl;
      objectId = -1;
      sourceId = -1;
      propagatedTimes = 0;
      generation = 0;

      if (normalize) direction = direction.Unit;
    }

    public Ray(DifVector p, Vector d, double fl = 1.0, double wavl = 0.0, 
      bool normalize = true, bool newindependent = true, bool c_negative = false)
    {
      status = RayStatus.RAY_NEW;
      position = new DifVector(p);

      Difvar _a = new Difvar(d.X, newindependent);
      Difvar _b = new Difvar(d.Y, newindependent);

      if (!newindependent && Difvar.Nv == 2)
      {
        _a.Dv[0] = 1.0;
        _b.Dv[1] = 1.0;
      }

      Difvar _c;
      // The sign of c comes from d.Z, or is forced negative, because only d.X and d.Y are kept and
      // the root is always non-negative.
      if (d.Z < 0.0 || c_negative)
        _c = -Difvar.Sqrt(1.0 - (_a * _a + _b * _b));
      else
        _c = Difvar.Sqrt(1.0 - (_a * _a + _b * _b));

      direction = new DifVector(VectorType.VECTOR, _a, _b, _c);
      
      startposition = position.Vector;
      startdirection = direction.Vector;
      mediumId = 0;
      flux = fl;
      startflux = flux;
      wavelength = wavl;
      objectId = -1;
      sourceId = -1;
      propagatedTimes = 0;
      generation = 0;

      if (normalize) direction = direction.Unit;
    }

    public Ray(double x, double y, double z, double a, double b, double c, double fl = 1.0, double wavl = 0.0, 
      bool normalize = true, bool newindependent = true)
    {
      status = RayStatus.RAY_NEW;
      // Here x and y are the independent variables, and the direction components carry no
      // derivatives.
      Difvar _x = new Difvar(x, newindependent);
      Difvar _y = new Difvar(y, newindependent);

      if (!newindependent && Difvar.Nv == 2)
      {
        _x.Dv[0] = 1.0;
        _y.Dv[1] = 1.0;
      }

      Difvar _z = new Difvar(z, false);
      Difvar _a = new Difvar(a, false);
      Difvar _b = new Difvar(b, false);
      Difvar _c = new Difvar(c, false);

      position = new DifVector(VectorType.POINT, _x, _y, _z);
      direction = new DifVector(VectorType.VECTOR, _a, _b, _c);
      startposition = position.Vector;
      startdirection = direction.Vector;
      mediumId = 0;
      flux = fl;
      startflux = flux;
      wavelength = wavl;
      objectId = -1;
      sourceId = -1;
      propagatedTimes = 0;
      generation = 0;

      if (normalize) direction = direction.Unit;
    }

    public Ray(double angle, double x, double y, Vector v, double fl = 1.0, double wavl = 0.0,
    bool normalize = true, bool newindependent = true)
    {
      status = RayStatus.RAY_NEW;
      Difvar _x = new Difvar(x, newindependent);
      Difvar _y = new Difvar(y, newindependent);

      if (!newindependent && Difvar.Nv == 2)
      {
        _x.Dv[0] = 1;
        _y.Dv[1] = 1;
      }

      Difvar _z = new Difvar(0.0, false);
      Difvar _a = new Difvar(0.0, false);
      Difvar _b = new Difvar(0.0, false);
      Difvar _c = new Difvar(1.0, false);

      position = new DifVector(VectorType.POINT, _x, _y, _z);

      direction = new DifVector(VectorType.VECTOR, _a, _b, _c);
      // The X rotation is applied only when v.X is exactly 1 and the angle is positive; a negative
      // angle gives no rotation.
      if (angle > 0 && v.X == 1)
      {
        Affine transforMatrix = new Affine();
        transforMatrix.RotateX(angle);
        direction = transforMatrix.ApplyTransformation(direction, VectorType.VECTOR);
      }
      if (angle > 0 && v.Y == 1)
      {
        Affine transforMatrix = new Affine();
        transforMatrix.RotateY(angle);
        direction = transforMatrix.ApplyTransformation(direction, VectorType.VECTOR);
      }

      startposition = position.Vector;
      startdirection = direction.Vector;
      mediumId = 0;
      // The flux is scaled by cos(angle) whatever rotation was applied, so at 60 degrees (about
      // 1.047 rad) a flux of 1 becomes 0.5.
      flux = fl * Math.Cos(angle);
      startflux = flux;
      wavelength = wavl;
      objectId = -1;
      sourceId = -1;
      propagatedTimes = 0;
      generation = 0;

      if (normalize) direction = direction.Unit;
    }

    public Ray(double phi, double theta, double x, double y, double fl = 1.0, double wavl = 0.0,
      bool normalize = true, bool newindependent = true)
    {
      status = RayStatus.RAY_NEW;
      Difvar _x = new Difvar(x, newindependent);
      Difvar _y = new Difvar(y, newindependent);

      if (!newindependent && Difvar.Nv == 2)
      {
        _x.Dv[0] = 1;
        _y.Dv[1] = 1;
      }

      Difvar _z = new Difvar(0.0, false);
      Difvar _a = new Difvar(0.0, false);
      Difvar _b = new Difvar(0.0, false);
      Difvar _c = new Difvar(1.0, false);

      position = new DifVector(VectorType.POINT, _x, _y, _z);

      direction = new DifVector(VectorType.VECTOR, _a, _b, _c);
      // Theta tilts the ray from +z about the y axis first, then phi turns it about z; swapping
      // the order gives a different direction.
      if (theta > 0)
      {
        Affine transforMatrix = new Affine();
        transforMatrix.RotateY(theta);
        direction = transforMatrix.ApplyTransformation(direction, VectorType.VECTOR);
      }
      if (phi > 0)
      {
        Affine transforMatrix = new Affine();
        transforMatrix.RotateZ(phi);
        direction = transforMatrix.ApplyTransformation(direction, VectorType.VECTOR);
      }

      startposition = position.Vector;
      startdirection = direction.Vector;
      mediumId = 0;
      // The flux is scaled by cos(theta) even when theta is not positive and no rotation happens.
      flux = fl * Math.Cos(theta);
      startflux = flux;
      wavelength = wavl;
      objectId = -1;
      sourceId = -1;
      propagatedTimes = 0;
      generation = 0;

      if (normalize) direction = direction.Unit;
    }

    public Ray(double x, double y, double z, Difvar a, Difvar b, Difvar c, double fl = 1.0, double wavl = 0.0, bool normalize = true) :
      this(new DifVector(VectorType.POINT, x, y, z), new
        DifVector(VectorType.VECTOR, a, b, c), fl, wavl, normalize)
    {
      // The start values are taken again after the chained constructor, which may already have
      // normalised the direction.
      startposition = position.Vector;
      startdirection = direction.Vector;
      startflux = flux;
    }

    /**
     * Copy Constructor
     */
    public Ray(Ray original) : this(original.position, original.direction, original.flux, original.wavelength, false)
    {
      status = original.status;
      mediumId = original.mediumId;
      objectId = original.objectId;
      sourceId = original.sourceId;
      propagatedTimes = original.propagatedTimes;
      generation = original.generation;
      startposition = original.Startposition;
      startdirection = original.Startdirection;
      startflux = original.Startflux;
    }

    /**
     *  Implementation of a copy constructor (like in C++) for the value semantic of C#.
     */
    public void SetRay(Ray original)
    {
      // Assigning to this replaces every field of the struct with a copy of the original.
      this = new Ray(original);
    }

    /// <summary>
    /// Ray-Status
    /// </summary>
    public RayStatus Status
    {
      get { return status; }
      set { status = value; }
    }

    /**
     * Ray-Position
     */
    public DifVector Position
    {
      get { return position; }
      set { position = value; }
    }

    /**
    * Ray-Direction(Normalized).
    */
    public DifVector Direction
    {
      get { return direction; }
      set { direction = value; }
    }

    public Vector Startposition
    {
      get { return startposition; }
      set { startposition = value; }
    }

    public Vector Startdirection
    {
      get { return startdirection; }
      set { startdirection = value; }
    }

    /**
    * Ray-Flux.
    */
    public double Flux
    {
      get { return flux; }
      set { flux = value; }
    }

    public double Startflux
    {
      get { return startflux; }
      set { startflux = value; }
    }

    /**
     * Ray-Wavelength.
     */
    public double Wavelength
    {
      get { return wavelength; }
    }

    /**
    * Current MediumId. 0 is reserved for the Universal Medium.
    */
    public int MediumId
    {
      get { return mediumId; }
      set { mediumId = value; }
    }

    /**
     * Id of the current object.
     */
    public int ObjectId
    {
      get { return objectId; }
      set { objectId = value; }
    }

    /**
     * Id of the source.
     */
    public int SourceId
    {
      get { return sourceId; }
      set { sourceId = value; }
    }

    /**
     * Generation distance of the ray.
     */
    public int Generation
    {
      // Generation is read-only here; only CreateChild raises it.
      get { return generation; }
    }

    /**
    * Analyze the ray status.
    */
    public bool IsAlive
    {
      set
      {
        // Setting IsAlive never restores the earlier status: true always gives RAY_RESURRECTED and
        // false always RAY_KILLED.
        if (value) status = RayStatus.RAY_RESURRECTED;
        else status = RayStatus.RAY_KILLED;
      }
      get { return (int)status >= 0; }
    }

    /**
     * Information about how many times the ray has been propagated.
     */
    public int PropagatedTimes
    {
      get { return propagatedTimes; }
    }

    /**
     * Get the  global position of the ray at a certain parameter tau
     * // the position is given by p + tau * d (Parameter-Repesentation of a Line)
     */
    public DifVector GetPositionAt(Difvar tau)
    {
      // The result is p + tau * d; tau is measured in units of the direction's length, which is
      // the distance only when the direction is a unit vector.
      return position + direction * tau;
    }

    /**
     * Transform the ray with an affine transform (only the position and direction will be transformed)
     */
    public Ray TransformForward(Affine af)
    {
      var r_new = new Ray(this);
      r_new.position = af.ApplyTransformation(position, VectorType.POINT);
      // Position and direction go through the same affine map, but as POINT and VECTOR, so the
      // direction is not shifted by the translation.
      r_new.direction = af.ApplyTransformation(direction, VectorType.VECTOR);

      return r_new;
    }

    /**
     * Reverse Transform the ray with an affine transform
     */
    public Ray TransformInverse(Affine af)
    {
      var r_new =  new Ray(this);
      r_new.position =af.ApplyTransformationInverse(position, VectorType.POINT);
      r_new.direction = af.ApplyTransformationInverse(direction, VectorType.VECTOR);

      return r_new;
    }

    /**
     *  Move the ray pos local about tau units:
     */
    public Ray Propagate(Difvar tau, double kappa = 0)
    {
      // The ray is copied and left unchanged; the caller gets the moved copy.
      var r_new = new Ray(this);
      r_new.position = GetPositionAt(tau);
            
      // Attenuation is exp(-kappa * tau); for kappa = 0.5 and tau = 2 the flux is scaled by
      // exp(-1), about 0.37.
      if (Math.Abs(kappa) > _FLUX_EPS)
        r_new.ChangeFlux(Difvar.Exp(-kappa * tau));

      // The counter is raised even when the move also absorbs the ray.
      r_new.propagatedTimes++;

      return r_new;
    }

    /**
     * Reverses the direction of the ray.
     * // two rays are identical if the have the same position and same
     *  absolute value for the direction but a different sign!
     */
    public void Reverse()
    {
      direction = -direction;
    }

    public void MoveTo(DifVector _position)
    {
      position = new DifVector(VectorType.POINT, _position);
    }

    /**
     *  Move the ray "tau"-units in direction of the ray direction:
     */
    public void MoveBy(Difvar tau)
    {
      position = GetPositionAt(tau);
    }

    /**
     * Rotate the ray on a X-axes
     */
    public void RotateX(double angle)
    {
      Affine affine = new Affine();
      affine.RotateX(angle);
      // Direction and position are both turned about the origin, not about the ray's own position.
      direction = affine.ApplyTransformation(direction, VectorType.VECTOR);
      position = affine.ApplyTransformation(position, VectorType.POINT);
    }

    /**
     * Rotate the ray on a Y-axes
     */
    public void RotateY(double angle)
    {
      Affine affine = new Affine();
      affine.RotateY(angle);
      direction = affine.ApplyTransformation(direction, VectorType.VECTOR);
      position = affine.ApplyTransformation(position, VectorType.POINT);
    }

    /**
    * Rotate the ray on a Z-axes
    */
    public void RotateZ(double angle)
    {
      Affine affine = new Affine();
      affine.RotateZ(angle);
      direction = affine.ApplyTransformation(direction, VectorType.VECTOR);
      position = affine.ApplyTransformation(position, VectorType.POINT);
    }

    /**
     * Use this when you want to copy a ray that is propagating a surface and is not allowed to invoke any changes to the ray object. 
     * The method CreateChild is creating a ray with the same position and direction as the object ray and increments the generation attribute.
     */
    public void CreateChild(ref Ray ray_child)
    {
      // SetRay overwrites all of ray_child, then the generation is raised by one from this ray's
      // value.
      ray_child.SetRay(this);
      ray_child.generation++;
    }

    /**
     * Change the flux with a factor given with 'coeff'
     */
    public void ChangeFlux(Difvar coeff)
    {
      // Only the value of coeff is used; its derivatives are dropped. When the product drops below
      // _FLUX_EPS the status becomes RAY_ABSORPTION and the old flux is kept.
      double f = flux * coeff.V;
      if (f < _FLUX_EPS)
        status = RayStatus.RAY_ABSORPTION;
      else
        flux = f;
    }

    /**
     * Calculate the irradiance of a ray dependent on a parametrisation.
     */
    public double CalculateIrradiance(Parametrisation parametrisation)
    {
      // Position selects the XY formula; any other parametrisation uses the direction-based
      // formula.
      if (parametrisation == Parametrisation.Position)
        return CalculateIrradiance_XY();
      else
        return CalculateIrradiance_AB(parametrisation);
    }
    public double CalculateIrradiance(PhysicalObject physobj, Parametrisation parametrisation)
    {
      if (parametrisation == Parametrisation.Position)
        return CalculateIrradiance_XY(physobj);
      else
        return CalculateIrradiance_AB(physobj, parametrisation);
    }
    public double CalculateIrradiance(Affine affine, Parametrisation parametrisation)
    {
      if (parametrisation == Parametrisation.Position)
        return CalculateIrradiance_XY(affine);
      else
        return CalculateIrradiance_AB(affine, parametrisation);
    }

    /**
    * Gets the current jacobian and uses the direction of the ray to calculate \f$ I = |\frac{d\phi}{da \; db}| = flux * |J^{-1}_{ab}| \sqrt{1 - a^2 - b^2} \f$
    */
    public double CalculateIrradiance_AB(Parametrisation parametrisation = Parametrisation.DirectionCosines)
    {      
      if (parametrisation == Parametrisation.Position)
        throw new System.Exception("CalculateIrradiance_AB is not defined for Parametrisation.Position!");
      
      // A zero Jacobian yields 0 instead of a division by zero.
      if (position.Jacobian_XY != 0)
        switch (parametrisation)
        {
          case Parametrisation.DirectionCosines:
          default:
            // With direction cosines the flux is divided by |J * c|; for flux 1, J = 2 and c = 0.5
            // the result is 1. A start c of zero gives 0.
            if (startdirection.Z != 0)
              return flux / Math.Abs(position.Jacobian_XY * startdirection.Z);
            else
              return 0;
          case Parametrisation.StereographicCoordinates:
            // The stereographic case multiplies by (1 + c)^2 / 4, so a start direction along +z (c
            // = 1) gives a factor of 1.
            return flux / Math.Abs(position.Jacobian_XY) * (1 + startdirection.Z) * (1 + startdirection.Z) / 4;
          case Parametrisation.PolarCoordinates:
            // The polar case multiplies by sqrt(a^2 + b^2) of the start direction, so a ray
            // started along the z axis gives 0.
            return flux / Math.Abs(position.Jacobian_XY) * Math.Sqrt(startdirection.X * startdirection.X + startdirection.Y * startdirection.Y);
        }
      return 0; // necessary, otherwise the compiler complains about not returning a value
    }
    public double CalculateIrradiance_AB(PhysicalObject physobj, Parametrisation parametrisation = Parametrisation.DirectionCosines)
    {
      if (parametrisation == Parametrisation.Position)
        throw new System.Exception("CalculateIrradiance_AB is not defined for Parametrisation.Position!");
      
      // The Jacobian is read from the ray in the object's local frame, while startdirection and
      // flux stay as they are.
      Ray t_ray = TransformInverse(physobj.Entity.Transformation);

      // This check uses the global Jacobian, while the division uses the local one in t_ray.
      if (position.Jacobian_XY != 0)
        switch (parametrisation)
        {
          case Parametrisation.DirectionCosines:
          default:
            if (startdirection.Z != 0)
              return flux / Math.Abs(t_ray.position.Jacobian_XY * startdirection.Z);
            else
              return 0;
          case Parametrisation.StereographicCoordinates:
            return flux / Math.Abs(t_ray.position.Jacobian_XY) * (1 + startdirection.Z) * (1 + startdirection.Z) / 4;
          case Parametrisation.PolarCoordinates:
            return flux / Math.Abs(t_ray.position.Jacobian_XY) * Math.Sqrt(startdirection.X * startdirection.X + startdirection.Y * startdirection.Y);
        }
      return 0; // necessary, otherwise the compiler complains about not returning a value
    }
    public double CalculateIrradiance_AB(Affine affine, Parametrisation parametrisation = Parametrisation.DirectionCosines)
    {
      if (parametrisation == Parametrisation.Position)
        throw new System.Exception("CalculateIrradiance_AB is not defined for Parametrisation.Position!");

      Ray t_ray = TransformInverse(affine);

      if (position.Jacobian_XY != 0)
        switch (parametrisation)
        {
          case Parametrisation.DirectionCosines:
          default:
            if (startdirection.Z != 0)
              return flux / Math.Abs(t_ray.position.Jacobian_XY * startdirection.Z);
            else
              return 0;
          case Parametrisation.StereographicCoordinates:
            return flux / Math.Abs(t_ray.position.Jacobian_XY) * (1 + startdirection.Z) * (1 + startdirection.Z) / 4;
          case Parametrisation.PolarCoordinates:
            return flux / Math.Abs(t_ray.position.Jacobian_XY) * Math.Sqrt(startdirection.X * startdirection.X + startdirection.Y * startdirection.Y);
        }
      return 0; // necessary, otherwise the compiler complains about not returning a value
    }

    /**
     * Gets the current jacobian to calculate \f$ I = flux * |J^{-1}_{xy}| \f$
     */
    public double CalculateIrradiance_XY()
    {
      if (position.Jacobian_XY != 0)
      {
        // This computes flux / |J|; for flux 2 and J = -4 it gives 0.5.
        return flux * Math.Abs(1 / position.Jacobian_XY);
      }
      return 0;
    }
    public double CalculateIrradiance_XY(PhysicalObject physobj)
    {
      Ray t_ray = TransformInverse(physobj.Entity.Transformation);
      if (t_ray.position.Jacobian_XY != 0)
      {
        return flux * Math.Abs(1 / t_ray.position.Jacobian_XY);
      }
      return 0;
    }
    public double CalculateIrradiance_XY(Affine affine)
    {
      Ray t_ray = TransformInverse(affine);
      if (t_ray.position.Jacobian_XY != 0)
      {
        return flux * Math.Abs(1 / t_ray.position.Jacobian_XY);
      }
      return 0;
    }

    /**
     *  Compare the position of two rays with loss of precision
     */
    public bool PositionIsEqual(Vector _position, double eps)
    {
      // Only the value parts are compared, by the Euclidean distance between them, with a strict
      // bound.
      return ((Vector)position - _position).Length < eps;
    }

    /**
    * Compare the direction of two rays with loss of precision
    */
    public bool DirectionIsEqual(Vector _direction, double eps)
    {
      return ((Vector)direction - _direction).Length < eps;
    }

    public bool StartpositionIsEqual(Vector _position, double eps)
    {
      return (startposition - _position).Length < eps;
    }

    /**
    * Compare the direction of two rays with loss of precision
    */
    public bool StartdirectionIsEqual(Vector _direction, double eps)
    {
      return (startdirection - _direction).Length < eps;
    }

    /**
     * Compare two rays.
     */
    public bool RayIsEqual(Ray ray, double eps)
    {
      // Flux, status, wavelength and ids take no part in the comparison.
      return PositionIsEqual((Vector)ray.Position, eps) &&
              DirectionIsEqual((Vector)ray.Direction, eps) &&
              StartpositionIsEqual(ray.Startposition, eps) &&
              StartdirectionIsEqual(ray.Startdirection, eps) &&
              generation == ray.Generation;
    }

    public string ToASAP()
    {
      // ToString is called without a culture here, so the decimal separator follows the current
      // culture, unlike ToString below.
      return string.Format("  {0} {1} {2} {3} {4} {5} {6} 0 0", Position.X.ToString(),Position.Y.ToString(), Position.Z.ToString(), Direction.X.ToString(), Direction.Y.ToString(), Direction.Z.ToString(), Flux.ToString());
    }

    public override string ToString()
    {
      var c = CultureInfo.InvariantCulture;
      return String.Format(" pos = {0}\n dir = {1}\n flux = {2}, wavl = {3}, status = {4}\n mid = {5}, oid = {6}, nprop = {7}",
        (Vector)Position, (Vector)Direction, Flux.ToString("0.00", c), Wavelength.ToString("0.00", c), Status, MediumId, ObjectId, PropagatedTimes);
    }
  }
}
