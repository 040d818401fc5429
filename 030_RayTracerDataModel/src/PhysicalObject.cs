using System;
using System.Collections.Generic;

namespace RayTracerDataModel
{
    /// <summary>
    /// Specific physical object (e.g. Toroid, Aparabola, ...) with its complete description.
    /// </summary>
    public class PhysicalObject : SimulationEntity
    {
        private Geometry entity; //! Geometry data structure give shape and size of surface.
        private PhysicalInterface physicalIface; //! Optical properties of both sides. For Ray Tracing one is enough, for Wave Optics we need both.
        private int detectorId; //! A keyword to connect light/Detector to the physical surface. With None=-1
        private int id;
        private string shortName; //! A human readable label attached to geometrical surface (could be in any language).
        private bool selected;
        private BoundsTree bounds;
        private BoundingBox limits;
        private PlotColorCGA color; //! ImagingCGA color code

        #region properties
        public Geometry Entity
        {
            get { return entity; }
            set { entity = value; }
        }

        public PhysicalInterface PhysicalIface
        {
            get { return physicalIface; }
            set { physicalIface = value; }
        }

        public int DetectorId
        {
            get { return detectorId; }
            set { detectorId = value; }
        }

        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public string ShortName
        {
            get { return shortName; }
            set { shortName = value; }
        }

        public bool Selected
        {
            get { return selected; }
            set { selected = value; }
        }

        public PlotColorCGA Color
        {
            get { return color; }
            set { color = value; }
        }
        #endregion

        #region constructors
        /// <summary>
        /// Constructor for physical surface (headless).
        /// </summary>
        /// <param name="_entity"></param>
        /// <param name="_pi"></param>
        /// <param name="objectId"></param>
        /// <param name="_shortName"></param>
        public PhysicalObject(Geometry _entity, PhysicalInterface _pi, int objectId, string _shortName)
        {
            entity = _entity;
            physicalIface = _pi;
            shortName = _shortName;

            // headless setup
            detectorId = -1;
            id = objectId;
            selected = true;
            bounds = null;
            limits = null;
            color = PlotColorCGA.RED;
        }

        /// <summary>
        /// Constructor for physical surface (headless, not orientable).
        /// </summary>
        /// <param name="_entity"></param>
        /// <param name="objectId"></param>
        /// <param name="_shortName"></param>
        /// <param name="_detector"></param>
        public PhysicalObject(Geometry _entity, int objectId, string _shortName, Detector _detector)
            : this(_entity, null, objectId, _shortName)
        {
            detectorId = _detector.Id;
        }

        /// <summary>
        /// Constructor for physical surface (no id, can't be used).
        /// </summary>
        /// <param name="_entity"></param>
        /// <param name="_pi"></param>
        /// <param name="_shortName"></param>
        public PhysicalObject(Geometry _entity, PhysicalInterface _pi, string _shortName)
        {
            entity = _entity;
            physicalIface = _pi;
            shortName = _shortName;

            // headless setup
            detectorId = -1;
            id = -1;
            selected = true;
            bounds = null;
            limits = null;
            color = PlotColorCGA.RED;
        }
        #endregion

        /// <summary>
        /// Complete initialization.
        /// </summary>
        public void Initialize(int _id)
        {
            id = _id;
            // Cycles through color codes 1 to 14, so the code used by the constructors' default is
            // reachable only if RED falls in that range; ids 0, 14 and 28 all map to 1. A negative
            // id gives a remainder of -13..0 and so a code of -12..1.
            color = (PlotColorCGA)(( _id % 14) + 1);
        }

        /// <summary>
        /// Return TRUE when the object is completely initialized and ready to use.
        /// </summary>
        /// <returns></returns>
        public bool IsValid()
        {
            // Only the id decides validity: the three-argument constructor leaves id at -1 until
            // Initialize is called, while geometry, interface and detector link are not checked.
            return id >= 0;
        }

        /// <summary>
        /// Propagates light trought all objects (Geometry + bounding box).
        /// </summary>
        /// <param name="ray">Physical Ray defined as rray struct.</param>
        /// <param name="tau">Intersection parameter. </param>
        /// <param name="checkLocalbox">Set to NO to calculate also intersection with localbox fror all rays.</param>
        /// <returns>NO_HITS or 1.</returns>
        public int IntersectWithRay(Ray ray, ref Difvar tau, bool checkLocalbox = true)
        {

	        // Component-wise reciprocal computed once per ray so the geometry's box tests can
	        // multiply instead of divide; a zero direction component yields an infinite component
	        // rather than an exception.
	        Vector inversedDirection = 1.0 / (Vector)ray.Direction;
	        return IntersectWithRay(ray, inversedDirection, ref tau, checkLocalbox);
	
        }

        /// <summary>
        /// Propagates light trought all objects (Geometry + bounding box).
        /// </summary>
        /// <param name="ray">Physical Ray defined as rray struct.</param>
        /// <param name="inversedDirection">Inversed direction vector</param>
        /// <param name="tau">Intersection parameter. </param>
        /// <param name="checkLocalbox">Set to NO to calculate also intersection with localbox fror all rays. YES reduces number of intersected points - suitable value for developing, NO for final calculations.</param>
        /// <returns>NO_HITS or 1.</returns>
        public int IntersectWithRay(Ray ray, Vector inversedDirection, ref Difvar tau, bool checkLocalbox = true)
        {

	        // Prepare enough space for multiple crossings (ugly feature for badly defined aparabola)
	        Difvar[] crossings = new Difvar[entity.MaxHits];
            // Every slot is pre-filled so that slots the geometry leaves unwritten hold a defined
            // value; only the first 'hits' entries are read afterwards.
            for (int i = 0; i < entity.MaxHits; i++)
            {
                crossings[i] = new Difvar(0.0, false);
            }

            // Only the direct base type is compared, so a class deriving from EdgeGeometry through
            // an intermediate class passes this check and fails at the cast below instead.
            if (entity.GetType().BaseType == typeof(EdgeGeometry))
            {
                throw(new Exception("false method for EdgeGeometry"));
            }
            int hits = ((SurfaceGeometry)entity).IntersectWithRay(ray, inversedDirection, ref crossings, checkLocalbox);

	        // Crossings are scanned in the order the geometry returned them, and the first one
	        // inside both limits and bounds wins; ordering by distance is up to the geometry.
	        for (int nHit = 0; nHit < hits; nHit++)
	        {
                DifVector pos = ray.GetPositionAt(crossings[nHit]);

		        // is position inside limits, no intersection results ignored
                if (limits == null || limits.PointIsPositive(pos))
                {
			        // is position inside bounds, no intersection results ignored
			        if (bounds == null || bounds.IsPositive(pos)) 
			        {
                        // tau is written only on a hit; on a return of 0 the caller's value is
                        // left untouched.
                        tau = crossings[nHit];
				        return 1;
			        }
                }
	        }
	        return 0;

        }
        /// <summary>
        /// Variant for EdgeGeometry: besides tau it returns the surface parameters u, v and the
        /// index noBezier of the hit patch, which GetSurfaceNormal with the same arguments expects
        /// back.
        /// </summary>
        public int IntersectWithRay(Ray ray, Vector inversedDirection, ref Difvar tau, ref Difvar u, ref Difvar v, ref int noBezier, bool checkLocalbox = true)
        {

	        // Prepare enough space for multiple crossings (ugly feature for badly defined aparabola)
	        Difvar[] crossings = new Difvar[entity.MaxHits], 
				         hitu = new Difvar[entity.MaxHits], 
				        hitv = new Difvar[entity.MaxHits];
            // Parallel to crossings: entry n of hitu, hitv and hitbezierPos belongs to crossing n,
            // so all four arrays are indexed together below.
            int[] hitbezierPos = new int[entity.MaxHits];

            for (int i = 0; i < entity.MaxHits; i++)
            {
		        crossings[i] = new Difvar(0.0, false);
		        hitu[i] = new Difvar(0.0, false);
		        hitv[i] = new Difvar(0.0, false);
		        hitbezierPos[i] = 0;
            }

            int hits;

            // Only the Edge path is allowed here; the three-argument overload handles
            // SurfaceGeometry and rejects Edge, so callers must pick the overload by geometry
            // kind.
            if (entity.GetType().BaseType == typeof(EdgeGeometry))
            {
		        hits = ((EdgeGeometry)entity).IntersectWithRay(ray, inversedDirection, ref crossings, ref hitu, ref hitv, ref hitbezierPos, checkLocalbox);
	        }
	        else
	        {
                throw(new Exception("false method for SurfaceGeometry"));
	        }

	        // find first crossing, where bounding box is positive
	        for (int nHit = 0; nHit < hits; nHit++)
	        {
                DifVector pos = ray.GetPositionAt(crossings[nHit]);

		        // is position inside limits, no intersection results ignored
                if (limits == null || limits.PointIsPositive(pos))
                {
			        // is position inside bounds, no intersection results ignored
                    if (bounds == null || bounds.IsPositive(pos))
                    {
				        // All four outputs are written together, and only on a hit; on a return of
				        // 0 u, v and noBezier keep the caller's values.
				        tau = crossings[nHit];
				        u = hitu[nHit];
				        v = hitv[nHit];
						noBezier = hitbezierPos[nHit];
				        return 1;
			        }
                }
	        }
	        return 0;

        }

        /// <summary>
        /// Gets unit vector of local surface normal in local coordinates for given pair of ray and tau.
        /// </summary>
        /// <param name="ray"></param>
        /// <param name="tau"></param>
        /// <returns></returns>
        public DifVector GetSurfaceNormal(Ray ray, Difvar tau)
        {
	        // Same direct-base-type test as IntersectWithRay, so the normal is taken from the same
	        // geometry kind that produced tau.
	        if (entity.GetType().BaseType == typeof(EdgeGeometry))
	        {
                throw (new Exception("false method for EdgeGeometry"));
	        }

	        return ((SurfaceGeometry)entity).GetSurfaceNormal(ray, tau);
        }
        /// <summary>
        /// u, v and noBezier must be the values returned by the Edge overload of IntersectWithRay
        /// for the same ray.
        /// </summary>
        public DifVector GetSurfaceNormal(Ray ray, Difvar tau, Difvar u, Difvar v, int noBezier)
        {
	        if (entity.GetType().BaseType == typeof(EdgeGeometry))
	        {
		        return (( EdgeGeometry )entity).GetSurfaceNormal(ray, tau, u, v, noBezier);
	        }
	        else
	        {
		        throw(new Exception("false method for SurfaceGeometry"));
	        }
        }

        /// <summary>
        /// Local extent is box before any (displacement or rotation) transformation is applied.
        /// </summary>
        /// <returns></returns>
        public Box GetLocalExtent()
        {
	        Box lhs = entity.LocalBox;
	        return lhs;
        }
        /// <summary>
        /// Global extent is box in absolute (laboratory) coordinates.
        /// </summary>
        /// <returns></returns>
        public Box GetGlobalExtent()
        {
	        // Returns the same local box as GetLocalExtent; no transformation is applied here.
	        Box lhs = entity.LocalBox;
	        return lhs;
        }

        /// <summary>
        /// Area of the surface geometry.
        /// </summary>
        public double Area
        {
            get
            {
                // Any SurfaceGeometry, subclasses included, takes the area branch.
                if (entity is SurfaceGeometry)
                {
                    return ((SurfaceGeometry)entity).Area;
                }
                else
                {
                    throw(new Exception("Not implemented for EdgeGeomety"));
                }
            }
        }

        /// <summary>
        /// Each object can have local bounding box, which allows choosing positive/negative side of given surface. Box with normal "3" (z-axis) and distance 0.0 defines x-y plane.
        /// </summary>
        /// <param name="_limitBox"></param>
        /// <param name="xSign"></param>
        /// <param name="ySign"></param>
        /// <param name="zSign"></param>
        public void SetLimits(Box _limitBox, int xSign = 1, int ySign = 1, int zSign = 1)
        {
            // Replaces any earlier limits; the signs pick which side of each box plane counts as
            // inside.
            limits = new BoundingBox(_limitBox, xSign, ySign, zSign);
        }

        /// <summary>
        /// Combination of basic Geometry + LocalBox elements. Using AB-operations like AND, OR, XOR are able to simulate Lens, Pillbox, ... shapes very easily.
        /// </summary>
        /// <param name="_operation"></param>
        /// <param name="boundingBases"></param>
        public void SetBounds(Func<double, double, double> _operation, params BoundsBase[] boundingBases)
        {
            // Replaces any bounds set before; bounds and limits are independent and a hit must
            // satisfy both.
            bounds = new BoundsTree(_operation, boundingBases);
        }
        /// <summary>
        /// Combination of basic Geometry + LocalBox elements. Using AB-operations like AND, OR, XOR are able to simulate Lens, Pillbox, ... shapes very easily.
        /// </summary>
        /// <param name="_surface"></param>
        public void SetBounds(Geometry _surface, int _sign = 1)
        {
            // Any SurfaceGeometry, subclasses included, is accepted here.
            if (_surface is SurfaceGeometry)
            {
                bounds = new BoundsTree(new BoundsBase((SurfaceGeometry)_surface, _sign));
            }
            else
            {
                throw(new Exception("Not implemented for EdgeGeomety"));
            }
        }

        /// <summary>
        /// Exports current object as definition in ASAP notation.
        /// </summary>
        /// <param name="lm">List of media.</param>
        /// <param name="coatingInPlace"></param>
        /// <returns></returns>
        public string ToASAP(List<Medium> lm, bool coatingInPlace = true)
        {
            // Declared but not passed to String.Format below, so number formatting inside the call
            // follows the current culture only as far as entity.ToASAP and physicalIface.ToASAP
            // decide.
            System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.InvariantCulture;

            // The whole definition, shortName included, is upper-cased, so mixed-case labels do
            // not survive export. An object from the detector constructor (null interface) is
            // written without an interface line.
            return String.Format(
                "SURFACE\n {0}\n OBJECT '{1}'\n {2}",
                entity.ToASAP(),
                shortName,
		        physicalIface == null ? "" : physicalIface.ToASAP(lm, coatingInPlace)).ToUpper();
        }
    }
}
