/*
 * Holds a ray-tracing scene as lists of physical objects, rays, media, detectors and light
 * sources, and steps rays through it. The add methods append an item, give it its list index
 * through Initialize and return that index, which later calls use as its id. TraceRayStep finds
 * the nearest selected object a ray hits and dispatches on that object's propagation mechanism to
 * the static CreateRay* helpers. Those helpers share RayInteractWithObject and CheckMedia to pick
 * the incoming and outgoing media, propagate the ray and get Fresnel coefficients. Each step feeds
 * any detector on the hit object and counts toward RaysPackageSize; Clear resets that count.
 * Sequential tracing, ASAP text export, 2D rendering and irradiance queries build on the same
 * lists.
 */
using RayTracerDataModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RayTracerDataModel
{
    /// <summary>
    /// Main configuration class for raytracing
    /// Contains all raytracer properties
    /// </summary>
    public class RayTracer
    {
        /// <summary>
        /// Set of physical objects used for plotting
        /// </summary>
        List<PhysicalObject> physicalObjects;

        /// <summary>
        /// Ray to trace
        /// </summary>
        List<Ray> rays;

        /// <summary>
        /// Media where rays propagate
        /// </summary>
        List<Medium> media;

        /// <summary>
        /// Pixels to measure irradiance
        /// </summary>
        List<Detector> detectors;

        /// <summary>
        /// Sources of rays
        /// see LightSource class for more information
        /// </summary>
        List<LightSource> sources;

        /// <summary>
        /// Only the instance CreateRayMonteCarlo draws from this generator, taking one double per
        /// Monte Carlo interaction.
        /// </summary>
        private RandomNumberGenerator random;
        /// <summary>
        /// All properties that regulates a raytracing simulation
        /// </summary>
        RayTracerGlobalProperties defaultProperties;

        /// <summary>
        /// Total traced rays
        /// </summary>
        private int tracedRaysNo;

        /// <summary>
        /// Total exceptions thrown
        /// </summary>
        private int throwedExceptions;

        /// <summary>
        /// Constructor for a raytracer from 
        /// properties
        /// </summary>
        /// <param name="_physicalObjects">Physical objects ray can collide with</param>
        /// <param name="_rays">Rays to be traced</param>
        /// <param name="_media">Media where rays propagate</param>
        /// <param name="_detectors">Detectors of light. Can be null</param>
        /// <param name="_properties">Miscelaneous properties of simulation</param>
        public RayTracer(List<PhysicalObject> _physicalObjects, List<Ray> _rays, List<Medium> _media, List<Detector> _detectors, RayTracerGlobalProperties _properties)
        {
            // The lists are kept by reference, so later changes such as split rays appended to
            // rays appear in the caller's list too; sources is not set here and stays null until a
            // source is added.
            physicalObjects = _physicalObjects;
            rays = _rays;
            media = _media;
            detectors = _detectors;
            random = new RandomNumberGenerator(RandomGeneratorType.MATHLIBRARY);
            defaultProperties = _properties;
            tracedRaysNo = 0;
            throwedExceptions = 0;

            // Objects whose interface has no mechanism yet inherit the global one. Unlike
            // PhysicalObjectAdd, objects passed here are not given an index through Initialize and
            // are not clipped to GlobalBox.
            for (int i = 0; i < physicalObjects.Count; i++)
            {
                if (physicalObjects[i].PhysicalIface != null)
                {
                    if (physicalObjects[i].PhysicalIface.PropMechanism == PropagationMechanism.UNDEFINED)
                    {
                        physicalObjects[i].PhysicalIface.PropMechanism = defaultProperties.PropagationMechanism;
                    }
                }
            }
        }

        /// <summary>
        /// Constructor for a raytracer from 
        /// properties
        /// </summary>
        /// <param name="_physicalObjects">Physical objects ray can collide with</param>
        /// <param name="_rays">Rays to be traced</param>
        /// <param name="_media">Media where rays propagate</param>
        /// <param name="_detectors">Detectors of light. Can be null</param>
        public RayTracer(List<PhysicalObject> _physicalObjects, List<Ray> _rays, List<Medium> _media, List<Detector> _detectors = null)
            : this(_physicalObjects, _rays, _media, _detectors, new RayTracerGlobalProperties())
        {
        }

        /// <summary>
        /// Constructor when no interactions between rays
        /// and objects
        /// </summary>
        /// <param name="_properties">Miscelaneous properties of simulation</param>
        public RayTracer(RayTracerGlobalProperties _properties)
        {
            // Every list starts null and is created lazily by the add methods; objects must be
            // added before tracing, because TraceRayStep reads physicalObjects.Count.
            physicalObjects = null;
            rays = null;
            media = null;
            detectors = null;
            sources = null;
            random = new RandomNumberGenerator(RandomGeneratorType.MATHLIBRARY);
            defaultProperties = _properties;
            tracedRaysNo = 0;
            throwedExceptions = 0;
        }

        /// <summary>
        /// Constructor when no interactions between rays
        /// and objects and raytracer miscelaneous properties
        /// gets on default values
        /// </summary>
        public RayTracer()
            : this(new RayTracerGlobalProperties())
        {
        }

        /// <summary>
        /// Wraps the parts in a new PhysicalObject and returns the same index as the overload
        /// below.
        /// </summary>
        public int PhysicalObjectAdd(Geometry entity, PhysicalInterface pi, string shortName)
        {
            return PhysicalObjectAdd(new PhysicalObject(entity, pi, shortName));
        }

        /// <summary>
        /// The returned index is the list count before the add. For example, with two objects
        /// already present the new one gets 2, which PhysicalObjectGetId and DetectorAddFromId then
        /// use.
        /// </summary>
        public int PhysicalObjectAdd(PhysicalObject pObject)
        {
            if(physicalObjects == null)
            {
                physicalObjects = new List<PhysicalObject>(1);
            }

            int pos = physicalObjects.Count;

            physicalObjects.Add(pObject);
            // Initialize runs after Add so the object receives the position it actually occupies
            // in the list.
            physicalObjects[pos].Initialize(pos);
            if (physicalObjects[pos].PhysicalIface != null)
            {
                // An UNDEFINED mechanism falls back to the global PropagationMechanism, the same
                // rule the list constructor applies.
                if (physicalObjects[pos].PhysicalIface.PropMechanism == PropagationMechanism.UNDEFINED)
                {
                    physicalObjects[pos].PhysicalIface.PropMechanism = defaultProperties.PropagationMechanism;
                }
            }

            // Each added geometry is clipped to the global bounding box in the simulation
            // properties.
            physicalObjects[pos].Entity.LocalBoxClip(defaultProperties.GlobalBox);

            return pos;
        }

        /// <summary>
        /// Get objedct id by shortName
        /// </summary>
        /// <param name="name">name to get</param>
        /// <returns>id of object (-1, if not found)</returns>
        public int PhysicalObjectGetId(string name)
        {
            // Linear search by ShortName; with duplicate names the lowest index wins.
            for (int i = 0; i < physicalObjects.Count; i++)
            {
                if (physicalObjects[i].ShortName == name)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Same first-match search as PhysicalObjectGetId, but returns the object itself, or null
        /// when no name matches.
        /// </summary>
        public PhysicalObject PhysicalObjectGet(string name)
        {
            PhysicalObject res;
            for (int i = 0; i < physicalObjects.Count; i++)
            {
                if (physicalObjects[i].ShortName == name)
                {
                    res = physicalObjects[i];
                    return res;
                }
            }

            return null;
        }

        /// <summary>
        /// Add a detector to an optical system from a physical object
        /// </summary>
        /// <param name="po">physical object</param>
        /// <returns>id of detector</returns>
        public int DetectorAddFromObject(ref PhysicalObject po)
        {
            // Rejects objects whose IsValid check fails before any detector list is touched.
            if (!po.IsValid())
            {
                throw new RayTracerInitException("Detector can only be assigned to valid Physical Object");
            }

            if (detectors == null)
            {
                detectors = new List<Detector>(1);
            }

            int pos = detectors.Count;

            // The two ids are linked both ways: the detector stores the object's Id and the object
            // stores the detector's list index in DetectorId. DetectorGet and AddToDetectors
            // follow these links.
            detectors.Add(new Detector());
            detectors[pos].Initialize(pos);
            detectors[pos].PhysicalObjectId = po.Id;
            po.DetectorId = pos;

            return pos;
        }

        /// <summary>
        /// Add a detector to an optical system from a physical object
        /// </summary>
        /// <param name="poId">physical object Id</param>
        /// <returns>id of detector</returns>
        public int DetectorAddFromId(int poId)
        {
            // Negative, too-large ids and an empty scene all raise the same exception as an
            // invalid object.
            if (physicalObjects == null || poId < 0 || poId >= physicalObjects.Count)
            {
                throw new RayTracerInitException("Detector can only be assigned to valid Physical Object");
            }

            PhysicalObject auxPO = physicalObjects[poId];
            int pos = DetectorAddFromObject(ref auxPO);
            // The copy is written back so the DetectorId set through the ref parameter reaches the
            // stored object, even when PhysicalObject is a value type.
            physicalObjects[poId] = auxPO;

            return pos;
        }

        /// <summary>
        /// Finds the first object with this name, then follows its DetectorId. It returns null both
        /// when the name is unknown and when the object has no detector (DetectorId below 0).
        /// </summary>
        public Detector DetectorGet(string name)
        {
            for (int i = 0; i < physicalObjects.Count; i++)
            {
                if (physicalObjects[i].ShortName == name)
                {
                    if (physicalObjects[i].DetectorId >= 0)
                    {
                        return detectors[physicalObjects[i].DetectorId];
                    }
                    return null;
                }
            }

            return null;
        }





        /// <summary>
        /// Sources keep their own index space, separate from objects and media; the returned index
        /// is the sourceId that TraceSource takes.
        /// </summary>
        public int LightSourceAdd(LightSource source)
        {
            if (sources == null)
            {
                sources = new List<LightSource>(1);
            }

            int pos = sources.Count;

            sources.Add(source);
            sources[pos].Initialize(pos);

            return pos;
        }

        /// <summary>
        /// Imports a ray list as a light source.
        /// </summary>
        /// <param name="rayList"></param>
        /// <returns></returns>
        public int RaysAdd(List<Ray> rayList)
        {
            // The rays are not put into the rays field here. They are wrapped as a
            // LightSourceRayList source and only produced when TraceSource or
            // TraceAllSourcesAndSave generates rays from it.
            if (sources == null)
            {
                sources = new List<LightSource>(1);
            }

            int pos = sources.Count;

            LightSourceRayList rayListSource = new LightSourceRayList(rayList);
            sources.Add(rayListSource);
            sources[pos].Initialize(pos);

            return pos;
        }




        /// <summary>
        /// Media to be used during simulation
        /// </summary>
        /// <param name="library">media we want to use</param>
        public void MediaImport(MediaLibrary library)
        {
            if (media == null)
            {
                // Capacity is taken from the library size only when no media list exists yet.
                media = new List<Medium>(library.Count);
            }

            // After the export every entry is re-indexed with its list position, so media indices
            // match positions even when Export added to an existing list.
            library.Export(ref media);
            for (int i = 0; i < media.Count; i++)
            {
                media[i].Initialize(i);
            }
        }

        /// <summary>
        /// Add a medium to be used during simulation. This is useful to nested /dynamic medium import/export.
        /// </summary>
        /// <param name="med">medium we want to add</param>
        public int MediumAdd(Medium med)
        {
            // Appends one medium and returns its index, the value that interfaces and rays use to
            // refer to media.
            if (media == null)
            {
                media = new List<Medium>(1);
            }

            int pos = media.Count;

            media.Add(med);
            media[pos].Initialize(pos);

            return pos;
        }

        /// <summary>
        /// Returns the index of the first medium with this ShortName, or -1 when none matches.
        /// </summary>
        public int MediumGet(string name)
        {
            for (int i = 0; i < media.Count; i++)
            {
                if (media[i].ShortName == name)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Trace ray until it dies usual from 
        /// a source distribution
        /// </summary>
        /// <param name="r">ray</param>
        /// <param name="maxSteps">Max Steps before killing the ray</param>
        public void TraceRay(ref Ray r, int maxSteps = 0)
        {
            // Convenience overload that discards the step count and the last distance.
            int _nSteps = 0;
            Difvar _lastTau = new Difvar(0.0, false);
            TraceRay(ref r, ref _nSteps, ref _lastTau, maxSteps);
        }

        /// <summary>
        /// Trace ray until it dies usual from 
        /// a source distribution
        /// </summary>
        /// <param name="r">ray</param>
        /// <param name="nSteps">Number of steps (overload)</param>
        /// <param name="maxSteps">Max Steps before killing the ray</param>
        public void TraceRay(ref Ray r, ref int nSteps, ref Difvar lastTau, int maxSteps = 0)
        {
            // A maxSteps of 0 or less means no limit. lastTau is updated only while the ray is
            // still alive after a step, so the step that kills the ray leaves the previous
            // distance. With maxSteps 3 and a ray that stays alive, exactly three steps run and
            // nSteps ends at 3.
            nSteps = 0;
            while (r.IsAlive && (maxSteps <= 0 || nSteps < maxSteps))
            {
                Difvar tau = TraceRayStep(ref r);
                if (r.IsAlive)
                {
                    lastTau = tau;
                }
                nSteps++;
            }
        }

        public void TraceSource(int sourceId, int maxSteps = 0, int nRays = 0)
        {
            int step = 0;
            // Replaces the rays field with a fresh list sized to the source's NRays, so rays from
            // earlier tracing are no longer reachable through Rays.
            rays = new List<Ray>(sources[sourceId].NRays);
            sources[sourceId].GenerateRays(ref rays, nRays);

            // Rays advance in lockstep, one step each per pass, until none is alive or maxSteps
            // passes have run (0 or less means unlimited).
            while (RaysAreAlive() && (maxSteps <= 0 || step < maxSteps))
            {
                // rays.Count is read on every iteration, so children appended by splitting during
                // a pass are stepped in that same pass.
                for (int j = 0; j < rays.Count; j++)
                {
                    // A list element cannot be passed by ref, so each ray is copied out, stepped
                    // and written back.
                    Ray auxRay = rays[j];
                    TraceRayStep(ref auxRay);
                    rays[j] = auxRay;
                }
                step++;
            }
        }

        public void TraceAllSources(int maxSteps = 0)
        {
            // Each TraceSource call replaces rays, so afterwards only the last source's rays
            // remain in Rays; TraceAllSourcesAndSave keeps them all.
            for (int i = 0; i < sources.Count; ++i)
            {
                TraceSource(i, maxSteps);
            }
        }

        public void TraceAllSourcesAndSave(int maxSteps = 0)
        {
            int totalrays = 0;
            int step = 0;
            for (int i = 0; i < sources.Count; ++i)
            {
                // The capacity is the sum of the sources' NRays. For example, sources with 100 and
                // 50 rays give a list of capacity 150, which every source then generates into.
                totalrays += sources[i].NRays;
            }
            rays = new List<Ray>(totalrays);
            for (int i = 0; i < sources.Count; ++i)
            {
                sources[i].GenerateRays(ref rays, 0);
            }

            // Same lockstep loop as TraceSource, now over the rays of all sources together.
            while (RaysAreAlive() && (maxSteps <= 0 || step < maxSteps))
            {
                for (int j = 0; j < rays.Count; ++j)
                {
                    Ray auxRay = rays[j];
                    TraceRayStep(ref auxRay);
                    rays[j] = auxRay;
                }
                step++;
            }
        }

        /// <summary>
        /// List of rays
        /// </summary>
        public List<Ray> Rays
        {
            get { return rays; }
        }

        /// <summary>
        /// List of global properties in raytacer
        /// </summary>
        public RayTracerGlobalProperties DefaultProperties
        {
            get { return defaultProperties; }
        }

        /// <summary>
        /// Splits the ray direction into parts parallel and perpendicular to the surface normal. It
        /// returns sina, which the Fresnel and direction calculations use.
        /// </summary>
        private static void ComputeNparNperp(Ray ray, DifVector normal, ref DifVector npar, ref DifVector nperp, ref Difvar sina)
        {
            DifVector angles;

            angles = ray.Direction;
            sina = DifVector.DecomposePerpPar(angles, normal, ref npar, ref nperp);
        }

        /// <summary>
        /// Get first object that can be hit by path
        /// </summary>
        /// <returns>Object id</returns>
        private int ObjectFirst()
        {
            // The first candidate is the lowest-index selected object, or physicalObjects.Count
            // when none is selected.
            return ObjectNext();
        }

        /// <summary>
        /// Get next object that can be hit by path
        /// </summary>
        /// <param name="lastObject">Last object to start seraching from</param>
        /// <returns>Object id</returns>
        private int ObjectNext(int lastObject = -1)
        {
            // Unselected objects are skipped, and Count serves as the end marker. With four
            // objects where only 1 and 3 are selected: ObjectFirst gives 1, ObjectNext(1) gives 3,
            // and ObjectNext(3) gives 4, which ObjectIsLast accepts.
            for (int i = lastObject + 1; i < physicalObjects.Count; i++)
            {
                if (physicalObjects[i].Selected)
                {
                    return i;
                }
            }
            return physicalObjects.Count;
        }

        /// <summary>
        /// Checks if object id is last
        /// </summary>
        /// <param name="noObject">Objectid to compare</param>
        /// <returns>True if it is last</returns>
        private bool ObjectIsLast(int noObject)
        {
            return (noObject >= physicalObjects.Count);
        }

        /// <summary>
        /// Check if a list of ray (or default one) is alive
        /// </summary>
        /// <param name="_rays">rays (if null default rays)</param>
        /// <returns>If at least one ay is alive</returns>
        public bool RaysAreAlive(List<Ray> _rays = null)
        {
            List<Ray> rayRef;
            // A null argument means the rays field is checked, and that field must then exist.
            if (_rays == null)
            {
                rayRef = rays;
            }
            else
            {
                rayRef = _rays;
            }

            for (int i = 0; i < rayRef.Count; i++)
            {
                if (rayRef[i].IsAlive)
                {
                    return true;                    
                }
            }

            return false;
        }

        public static RayStatus CheckMedia(Ray ray, PhysicalObject physicalObject, List<Medium> media, ref int m1, ref int m2)
        {
            // When both sides share one medium, the ray stays in it. Otherwise the ray's current
            // medium becomes m1 (incoming) and the other side becomes m2 (outgoing).
            if (physicalObject.PhysicalIface.Medium1Id == physicalObject.PhysicalIface.Medium2Id)
            {
                m1 = physicalObject.PhysicalIface.Medium1Id;
                m2 = physicalObject.PhysicalIface.Medium1Id;
            }
            else if (ray.MediumId == physicalObject.PhysicalIface.Medium1Id)
            {
                m1 = physicalObject.PhysicalIface.Medium1Id;
                m2 = physicalObject.PhysicalIface.Medium2Id;
            }
            else if (ray.MediumId == physicalObject.PhysicalIface.Medium2Id)
            {
                m1 = physicalObject.PhysicalIface.Medium2Id;
                m2 = physicalObject.PhysicalIface.Medium1Id;
            }

            // The callers pass m1 and m2 as -1. If the interface has two different media and the
            // ray is in neither, both stay -1 and the result is RAY_ERROR. A negative medium id on
            // the interface also ends here.
            if (m1 < 0 || m2 < 0)
            {
                return RayStatus.RAY_ERROR;
            }

            // This is reached only when both sides share one medium that the ray is not in. That
            // case gives RAY_WRONG_SIDE, while RAY_IGNORE tells the caller to go on with the
            // interaction.
            if (ray.MediumId != physicalObject.PhysicalIface.Medium1Id
                && ray.MediumId != physicalObject.PhysicalIface.Medium2Id)
            {
                return RayStatus.RAY_WRONG_SIDE;
            }

            return RayStatus.RAY_IGNORE;
        }

        public static RayStatus RayInteractWithObject(DifVector normal_ok, Difvar result,
            PhysicalObject physicalObject, List<Medium> media, 
            RayTracerGlobalProperties simulationProperties,
            ref DifVector npar, ref DifVector nperp, ref Difvar sina,
            ref int m1, ref int m2, ref Difvar r, ref Difvar t, ref Ray ray)
        {
            // An error stops the interaction before the ray is moved. Every other case first
            // propagates the ray to the hit point.
            RayStatus status = CheckMedia(ray, physicalObject, media, ref m1, ref m2);
            if (status == RayStatus.RAY_ERROR)
            {
                ray.Status = RayStatus.RAY_ERROR;
                return RayStatus.RAY_ERROR;
            }

            // Absorption over the travelled distance uses the incoming medium m1 at the ray's
            // wavelength. Propagate returns the moved ray, which replaces the argument.
            double kappa_coef = media[m1].GetAbsorptionCoefficient(ray.Wavelength);
            ray = ray.Propagate(result, kappa_coef);
            ray.ObjectId = physicalObject.Id;

            // A wrong-side ray is still moved to the surface and tagged with the object, but it
            // gets no new direction.
            if (status == RayStatus.RAY_WRONG_SIDE)
            {
                ray.Status = RayStatus.RAY_WRONG_SIDE;
                return RayStatus.RAY_WRONG_SIDE;
            }

            // Ends rays that have propagated DeadAfter times or more. For example, with DeadAfter
            // 100, the 100th propagation marks the ray RAY_LOOPED.
            if (ray.PropagatedTimes >= simulationProperties.DeadAfter)
            {
                ray.Status = RayStatus.RAY_LOOPED;
                return RayStatus.RAY_LOOPED;
            }

            double n1 = media[m1].GetRefractiveIndexRe(ray.Wavelength);
            double n2 = media[m2].GetRefractiveIndexRe(ray.Wavelength);

            ComputeNparNperp(ray, normal_ok, ref npar, ref nperp, ref sina);

            // The averaged Fresnel coefficients r and t are returned through the ref arguments,
            // together with npar, nperp and sina, for the CreateRay* helpers.
            physicalObject.PhysicalIface.GetFresnelCoefficientsAve(sina, n1, n2, ref r, ref t);
            return RayStatus.RAY_IGNORE;
        }

        public void CreateRayMonteCarlo(DifVector normal_ok, Difvar result, int pos, ref Ray ray)
        {
            // The random draw happens in the instance wrapper, so the static overload can be
            // driven with a fixed rand.
            double rand = random.NextDouble();
            CreateRayMonteCarlo(normal_ok, result, physicalObjects[pos], media,
            defaultProperties, rand, ref ray);
        }

        public static void CreateRayMonteCarlo(DifVector normal_ok, Difvar result,
            PhysicalObject physicalObject, List<Medium> media, RayTracerGlobalProperties simulationProperties,
            double rand, ref Ray ray)
        {
            DifVector npar = new DifVector();
            DifVector nperp = new DifVector();
            Difvar sina = (Difvar)0.0;
            Difvar r = (Difvar)0.0;
            Difvar t = (Difvar)0.0;
            double n1, n2;

            //Calculations in base of normal direction and inbound direction

            int m1 = -1;
            int m2 = -1;
            RayStatus rayStatus = RayInteractWithObject(normal_ok, result, physicalObject, media,
                simulationProperties, ref npar, ref nperp, ref sina,
                ref m1, ref m2, ref r, ref t, ref ray);
            // Any status other than RAY_IGNORE has already been written into the ray by
            // RayInteractWithObject, so the ray is returned as it is.
            if (rayStatus != RayStatus.RAY_IGNORE) return;

            ray.ObjectId = physicalObject.Id;

            n1 = media[m1].GetRefractiveIndexRe(ray.Wavelength);
            n2 = media[m2].GetRefractiveIndexRe(ray.Wavelength);


            // The interface uses rand together with r and t to choose the outgoing direction and
            // status. Only a transmitted ray moves into the outgoing medium m2.
            physicalObject.PhysicalIface.ComputeRayDirMontecarlo(rand, npar, nperp, sina, r, t, n1, n2, ref ray);

            if (ray.Status == RayStatus.RAY_TRANSMISSION)
            {
                ray.MediumId = media[m2].Id;
            }
        }

        public void CreateRaySplit(DifVector normal_ok, Difvar result, int pos, ref Ray ray_base, ref Ray ray_child)
        {
            CreateRaySplit(normal_ok, result, physicalObjects[pos], media, defaultProperties, ref ray_base, ref ray_child);
        }

        public static void CreateRaySplit(DifVector normal_ok, Difvar result,
            PhysicalObject physicalObject, List<Medium> media, RayTracerGlobalProperties simulationProperties,
            ref Ray ray_base, ref Ray ray_child)
        {
            DifVector npar = new DifVector();
            DifVector nperp = new DifVector();
            Difvar sina = (Difvar)0.0;
            Difvar r = (Difvar)0.0;
            Difvar t = (Difvar)0.0;
            double n1, n2;

            //Calculations in base of normal direction and inbound direction

            int m1 = -1;
            int m2 = -1;
            RayStatus rayStatus = RayInteractWithObject(normal_ok, result, physicalObject, media,
                simulationProperties, ref npar, ref nperp, ref sina,
                ref m1, ref m2, ref r, ref t, ref ray_base);
            // When the base ray cannot interact, the child is marked RAY_PARENT_DEAD so
            // TraceRayStep can tell no child was produced.
            if (rayStatus != RayStatus.RAY_IGNORE)
            {
                ray_child.Status = RayStatus.RAY_PARENT_DEAD;
                return;
            }

            ray_base.ObjectId = physicalObject.Id;
            // The child is created from the base ray after it has been propagated to the hit
            // point.
            ray_base.CreateChild(ref ray_child);

            n1 = media[m1].GetRefractiveIndexRe(ray_base.Wavelength);
            n2 = media[m2].GetRefractiveIndexRe(ray_base.Wavelength);

            physicalObject.PhysicalIface.ComputeRayDirSplit(npar, nperp, sina, r, t, n1, n2, ref ray_base, ref ray_child);

            // Whichever ray of the pair the interface marked as transmitted moves into m2. The
            // base ray is checked first, so the child is switched only when the base was not
            // transmitted.
            if (ray_base.Status == RayStatus.RAY_TRANSMISSION)
            {
                ray_base.MediumId = media[m2].Id;
            }
            else if (ray_child.Status == RayStatus.RAY_TRANSMISSION)
            {
                ray_child.MediumId = media[m2].Id;
            }

            // Generation limit: with MaxRayGeneration 3, a child of generation 4 is marked
            // RAY_OVER_GENERATION, while a child of generation 3 goes on.
            if (ray_child.Generation > simulationProperties.MaxRayGeneration)
            {
                ray_child.Status = RayStatus.RAY_OVER_GENERATION;
            }
        }

        public void CreateRayTransmitted(DifVector normal_ok, Difvar result, int pos, ref Ray ray)
        {
            CreateRayTransmitted(normal_ok, result, physicalObjects[pos], media, defaultProperties, ref ray);
        }


        public static void CreateRayTransmitted(DifVector normal_ok, Difvar result,
            PhysicalObject physicalObject, List<Medium> media, RayTracerGlobalProperties simulationProperties,
            ref Ray ray)
        {
            DifVector npar = new DifVector();
            DifVector nperp = new DifVector();
            Difvar sina = (Difvar)0.0;
            Difvar r = (Difvar)0.0;
            Difvar t = (Difvar)0.0;
            double n1, n2;

            //Calculations in base of normal direction and inbound direction

            int m1 = -1;
            int m2 = -1;
            RayStatus rayStatus = RayInteractWithObject(normal_ok, result, physicalObject, media,
                simulationProperties, ref npar, ref nperp, ref sina,
                ref m1, ref m2, ref r, ref t, ref ray);
            if (rayStatus != RayStatus.RAY_IGNORE) return;

            ray.ObjectId = physicalObject.Id;

            n1 = media[m1].GetRefractiveIndexRe(ray.Wavelength);
            n2 = media[m2].GetRefractiveIndexRe(ray.Wavelength);

            physicalObject.PhysicalIface.ComputeRayDirTransmission(npar, nperp, sina, r, t, n1, n2, ref ray);
            // The ray moves into the outgoing medium whatever status ComputeRayDirTransmission
            // set.
            ray.MediumId = media[m2].Id;
        }

        public void CreateRayReflected(DifVector normal_ok, Difvar result, int pos, ref Ray ray)
        {
            CreateRayReflected(normal_ok, result, physicalObjects[pos], media, defaultProperties, ref ray);
        }

        public static void CreateRayReflected(DifVector normal_ok, Difvar result,
            PhysicalObject physicalObject, List<Medium> media, RayTracerGlobalProperties simulationProperties,
            ref Ray ray)
        {
            DifVector npar = new DifVector();
            DifVector nperp = new DifVector();
            Difvar sina = (Difvar)0.0;
            Difvar r = (Difvar)0.0;
            Difvar t = (Difvar)0.0;
            double n1, n2;

            //Calculations in base of normal direction and inbound direction

            int m1 = -1;
            int m2 = -1;
            RayStatus rayStatus = RayInteractWithObject(normal_ok, result, physicalObject, media,
                simulationProperties, ref npar, ref nperp, ref sina,
                ref m1, ref m2, ref r, ref t, ref ray);
            if (rayStatus != RayStatus.RAY_IGNORE) return;

            ray.ObjectId = physicalObject.Id;

            n1 = media[m1].GetRefractiveIndexRe(ray.Wavelength);
            n2 = media[m2].GetRefractiveIndexRe(ray.Wavelength);

            // Reflection keeps the ray in its current medium; MediumId is not changed.
            physicalObject.PhysicalIface.ComputeRayDirReflection(npar, nperp, sina, r, t, n1, n2, ref ray);
        }

        /// <summary>
        /// Gets the ray before and after the interaction. Only objects with a detector (DetectorId
        /// 0 or more) feed one, and every detector whose Id equals that DetectorId receives the
        /// pair.
        /// </summary>
        private void AddToDetectors(Ray ray, Ray copy, int saved_pos)
        {
            if (physicalObjects[saved_pos].DetectorId >= 0)
            {
                for (int det_id = 0; det_id < detectors.Count; ++det_id)
                {
                    if (physicalObjects[saved_pos].DetectorId == detectors[det_id].Id)
                    {
                        detectors[det_id].AddRayPair(ray, copy);
                    }
                }
            }
        }

        /// <summary>
        /// Trace one ray one step
        /// </summary>
        /// <param name="ray">Ray to trace</param>
        public Difvar TraceRayStep(ref Ray ray)
        {
            // Return codes: the distance to the nearest hit, -1 when the ray was already dead, and
            // -2 when a live ray hits nothing (it is then marked RAY_MISSED).
            int pos = 0;
            int isIntersect = -1;
            int saved_pos = -1;
            Difvar distObject = (Difvar)(-2.0);
            Difvar retS = (Difvar)(-2.0);
            Difvar retP = (Difvar)(-2.0);
            int isClockwise = 0;
            // The limit is checked before any work and counts every call, including calls on dead
            // rays. Once RaysPackageSize calls have been made, each further call throws until
            // Clear resets the count.
            if (tracedRaysNo >= defaultProperties.RaysPackageSize)
            {
                throw new RayTracerNRaysException(tracedRaysNo, defaultProperties.RaysPackageSize, ++(this.throwedExceptions));
            }

            if (!ray.IsAlive)
            {
                distObject = (Difvar)(-1.0);
            }
            else
            {    
                // The component-wise reciprocal of the direction is computed once per step and
                // passed to every object's intersection test.
                Vector invD = 1.0 / (Vector)ray.Direction;
                pos = ObjectFirst();
                while (!ObjectIsLast(pos))
                {
                    Difvar distBox = (Difvar)(-1.0);
                    Difvar distTmp = (Difvar)(0.0);
                    Difvar dbx = (Difvar)(0.0);
                    Difvar dby = (Difvar)(0.0);
                    int isClockwiseTmp = 0;
                    int isIntersectTmp;

                    // Only geometries whose direct base type is EdgeGeometry use the overload that
                    // also returns the surface parameters and orientation. Those values are kept
                    // for the normal calculation; deeper subclasses take the plain overload.
                    if (physicalObjects[pos].Entity.GetType().BaseType == typeof(EdgeGeometry))
                    {
                        isIntersectTmp = physicalObjects[pos].IntersectWithRay(ray, invD, ref distBox,
                            ref dbx, ref dby, ref isClockwiseTmp);
                    }
                    else
                    {
                        isIntersectTmp = physicalObjects[pos].IntersectWithRay(ray, invD, ref distBox);
                    }

                    if (isIntersectTmp > 0)
                    {
                        // Keeps the nearest hit, rejecting distances of 1e-10 or less so a ray
                        // starting on a surface does not hit it again at distance zero. With hits
                        // at 0.0, 5 and 3 in object order, 0.0 is rejected, 5 is kept and then 3
                        // replaces it.
                        if (distObject < 0.0 || distBox < distObject)
                        {
                            if (distBox > 1e-10)
                            {
                                isIntersect = 1;
                                distObject = distBox;
                                retS = dbx;
                                retP = dby;
                                isClockwise = isClockwiseTmp;
                                saved_pos = pos;
                            }
                        }
                    }

                    pos = ObjectNext(pos);
                }

                if (isIntersect > 0)
                {
                    // The interaction is computed on a copy so the detectors can get both the
                    // incoming and the outgoing state.
                    Ray raycpy = new Ray(ray);
                    // Objects without an interface, or with a TRANSPARENT one, only move the ray
                    // to the hit point and mark it RAY_TOUCHED. Its direction and medium stay the
                    // same, and no absorption is applied because Propagate is not called.
                    if (physicalObjects[saved_pos].PhysicalIface == null ||
                        physicalObjects[saved_pos].PhysicalIface.PropMechanism == PropagationMechanism.TRANSPARENT)
                    {
                        raycpy.Position = raycpy.GetPositionAt(distObject);
                        raycpy.Status = RayStatus.RAY_TOUCHED;
                        raycpy.ObjectId = physicalObjects[saved_pos].Id;
                    }
                    else
                    {
                        DifVector normal_ok;
                        if (physicalObjects[saved_pos].Entity.GetType().BaseType == typeof(EdgeGeometry))
                        {
                            normal_ok = physicalObjects[saved_pos].GetSurfaceNormal(raycpy, distObject,
                                retS, retP, isClockwise);
                        }
                        else
                        {
                            normal_ok = physicalObjects[saved_pos].GetSurfaceNormal(raycpy, distObject);
                        }

                        // Any mechanism not listed here leaves raycpy an unchanged copy, so the
                        // ray keeps its old state apart from detector recording.
                        switch (physicalObjects[saved_pos].PhysicalIface.PropMechanism)
                        {
                            case PropagationMechanism.MONTECARLO_NO_ABSORPTION:
                            case PropagationMechanism.MONTECARLO_WITH_ABSORPTION:
                                CreateRayMonteCarlo(normal_ok, distObject, saved_pos, ref raycpy);
                                break;
                            case PropagationMechanism.REFLECTION:
                                CreateRayReflected(normal_ok, distObject, saved_pos, ref raycpy);
                                break;
                            case PropagationMechanism.TRANSMISSION:
                                CreateRayTransmitted(normal_ok, distObject, saved_pos, ref raycpy);
                                break;
                            case PropagationMechanism.SPLITTING:
                            case PropagationMechanism.SPLITTING_TRANS:
                                // The child starts as a copy of the incoming ray. It is appended
                                // to rays only if it comes back alive, so splitting needs the rays
                                // list to exist.
                                Ray raycpy2 = new Ray(raycpy);
                                CreateRaySplit(normal_ok, distObject, saved_pos, ref raycpy, ref raycpy2);
                                if (raycpy2.IsAlive)
                                {
                                    rays.Add(raycpy2);
                                }
                                break;
                        }
                    }

                    // Detectors get the pair first; then the caller's ray takes the new state.
                    AddToDetectors(ray, raycpy, saved_pos);
                    ray.SetRay(raycpy);
                }
                else
                {
                    ray.Status = RayStatus.RAY_MISSED;
                }
            }

            // Counted for every call that does not throw, dead rays included.
            tracedRaysNo++;
            return distObject;
        }

        public void Trace()
        {
            this.TraceAllRays();
        }

        public void TraceAllRays()
        {
            // The count is fixed before the loop, so split children appended during this call are
            // not traced by it. Each ray runs until it dies before the next one starts.
            int nrays = rays.Count;
            for (int raypos = 0; raypos < nrays; ++raypos)
            {
                while (rays[raypos].IsAlive)
                {
                    Ray auxRay = rays[raypos];
                    TraceRayStep(ref auxRay);
                    rays[raypos] = auxRay;
                }
            }
        }

        public void TraceAllSteps()
        {
            // Lockstep tracing: each pass steps every ray once. The count is re-read per pass, so
            // children appended in one pass are stepped from the next.
            int n_steps = 0;
            while (this.RaysAreAlive())
            {
                int nrays = rays.Count;
                for (int raypos = 0; raypos < nrays; ++raypos)
                {
                    Ray auxRay = rays[raypos];
                    TraceRayStep(ref auxRay);
                    rays[raypos] = auxRay;
                }

                n_steps++;
            }
        }

        /// <summary>
        /// Steps one ray until it dies; children from splitting still go to the shared rays list.
        /// </summary>
        public void TraceOneRay(Ray ray)
        {
            while (ray.IsAlive)
            {
                TraceRayStep(ref ray);
            }
        }

        /// <summary>
        /// Gives each ray at most steps steps, one ray after another, stopping early for a ray that
        /// dies. Children appended meanwhile are not included.
        /// </summary>
        public void TraceNSteps(int steps = 1)
        {
            int nrays = rays.Count;
            for (int raypos = 0; raypos < nrays; ++raypos)
            {
                int stop;
                for (stop = 0; stop < steps && rays[raypos].IsAlive; ++stop)
                {
                    Ray auxRay = rays[raypos];
                    TraceRayStep(ref auxRay);
                    rays[raypos] = auxRay;
                }
            }
        }

        /// <summary>
        /// Steps a single stored ray once and returns TraceRayStep's distance code.
        /// </summary>
        public Difvar TraceOneRayStep(int raypos)
        {
            Ray auxRay = rays[raypos];
            Difvar retTraceRayStep = TraceRayStep(ref auxRay);
            rays[raypos] = auxRay;
            return retTraceRayStep;
        }

        /// <summary>
        /// Sequential mode: the ray is tested against this one object only, with no nearest-object
        /// search. A result of -1 means no hit, prints a message and leaves the ray unchanged. A
        /// hit is always treated as transmission, using fresh default properties rather than this
        /// tracer's.
        /// </summary>
        public static Difvar TraceOneRayStepSeq(PhysicalObject po, 
            List<Medium> media, ref Ray r)
        {
            Difvar res2 = (Difvar)(-1.0);
            po.IntersectWithRay(r, ref res2);
            if (res2 == -1.0)
            {
                Console.WriteLine("No intersection with PhysicalObject " + po.Id + "\n");

                return res2;
            }

            DifVector normaux = po.GetSurfaceNormal(r, res2);
            RayTracerGlobalProperties simulationProperties = new RayTracerGlobalProperties();
            CreateRayTransmitted(normaux, res2, po, media, simulationProperties, ref r);

            return res2;
        }
        /// <summary>
        /// The list order is the path: the ray meets each object in turn, and objects it misses are
        /// skipped.
        /// </summary>
        public static void TraceOneRaySeq(List<PhysicalObject> pos, List<Medium> media, ref Ray r)
        {
            foreach (var po in pos)
            {
                TraceOneRayStepSeq(po, media, ref r);
            }
        }

        public static void TraceOneRaySeq(List < PhysicalObject > pos, 
            List < Medium > media, ref Ray r, ref PathPlot pathplot, int rayid)
        {
            // The start point is recorded, then the position after each object. Three objects give
            // four points for rayid.
            pathplot.Feed(r.Position, rayid);
            foreach (var po in pos)
            {
                TraceOneRayStepSeq(po, media, ref r);
                pathplot.Feed(r.Position, rayid);
            }
        }

        public void SetAllObjectsAsDetectors()
        {
            // Replaces any existing detectors with one per object, so each detector index equals
            // its object's index.
            detectors = new List<Detector>();
            for (int pos = 0; pos < physicalObjects.Count; ++pos)
            {
                PhysicalObject auxPO = physicalObjects[pos];
                detectors.Add(new Detector(pos, ref auxPO));
                // Written back so the change that the Detector constructor makes through the ref
                // parameter is kept in the list.
                physicalObjects[pos] = auxPO;
            }
        }

        public void SystemRender2D(string fname, PlotParams plotParams, int pix, 
            double sliceMin = 0.0, double sliceMax = 0.0, int average = 0)
        {
            // Renders a 2D distribution of the objects, passing this tracer, then exports it in
            // CGA format at the plot's scale.
            Profile prof = new Profile(physicalObjects);
            Distribution dist = prof.Render2D(this, plotParams, pix, false, sliceMin, sliceMax, average);
            dist.Export(plotParams.Scale, fname, DistributionOutputFormat.doCGA);
        }

        /// <summary>
        /// Builds an ASAP script in five sections joined by newlines: preamble, media, coatings,
        /// objects and rays. The media list must exist.
        /// </summary>
        public string ToASAP(List<Coating> coatings = null)
        {
            string preamble = "!then\nSYSTEM NEW\nRESET\n";
            string mediaStr = "MEDIA\n";
            string coat = "COATING PROPERTIES\n";
            string physicalObjectStr = "";
            string raysStr = "EMITTING RAYS\n";

            for (int i = 0; i < media.Count; i++)
            {
                mediaStr += media[i].ToASAP() + '\n';
            }

            // Without coatings the coating section is empty and objects use the single-argument
            // export. With coatings each one is listed, and objects are exported with the false
            // flag.
            if (coatings == null)
            {
                coat = "";
                for (int i = 0; i < physicalObjects.Count; i++)
                {
                    physicalObjectStr += physicalObjects[i].ToASAP(media) + "\n\n";
                }
            }
            else
            {
                for (int i = 0; i < coatings.Count; i++)
                {
                    coat += coatings[i].ListElementToASAP() + '\n';
                }
                for (int i = 0; i < physicalObjects.Count; i++)
                {
                    physicalObjectStr += physicalObjects[i].ToASAP(media, false) + "\n\n";
                }
            }

            // With no rays list the emitting-rays section is left out entirely, header included.
            if (rays != null)
            {
                for (int i = 0; i < rays.Count; i++)
                {
                    raysStr += rays[i].ToASAP() + '\n';
                }
            }
            else
            {
                raysStr = "";
            }

            return (string.Format("{0}\n{1}\n{2}\n{3}\n{4}", preamble, mediaStr, coat, physicalObjectStr, raysStr));
        }

        /// <summary>
        /// Number of TraceRayStep calls since construction or the last Clear, compared against
        /// RaysPackageSize.
        /// </summary>
        public int TracedRaysNo
        {
            get { return tracedRaysNo; }
        }

        public void Clear()
        {
            // Resets only the step counter, so tracing can continue past RaysPackageSize. Objects,
            // rays, media and detectors are kept.
            tracedRaysNo = 0;
        }

        public Point3dContainer CalculateIrradiance_AB(string name, Parametrisation parametrisation = Parametrisation.DirectionCosines)
        {
            Point3dContainer p3dc;

            // The name must belong to an object that has a detector. The detector's positions are
            // converted to irradiance using the object's transformation and the chosen
            // parametrisation.
            if (DetectorGet(name) != null)
            {
                p3dc = DetectorGet(name).GeneratePoint3dContainer(DetectorInput.diPosition, DetectorOutput.doIrradiance_AB,
                    PhysicalObjectGet(name).Entity.Transformation, parametrisation);
                return p3dc;
            }
            else
                throw new InvalidOperationException(name + " is not defined as a detector!\n");
        }

        public Point3dContainer CalculateIrradiance_XY(string name)
        {
            Point3dContainer p3dc;

            // Same lookup as CalculateIrradiance_AB, but for XY irradiance, always with
            // DirectionCosines. It throws InvalidOperationException when the name has no detector.
            if (DetectorGet(name) != null)
            {
                p3dc = DetectorGet(name).GeneratePoint3dContainer(DetectorInput.diPosition, DetectorOutput.doIrradiance_XY,
                    PhysicalObjectGet(name).Entity.Transformation, Parametrisation.DirectionCosines);
                return p3dc;
            }
            else
                throw new InvalidOperationException(name + " is not defined as a detector!\n");
        }
    }
}
