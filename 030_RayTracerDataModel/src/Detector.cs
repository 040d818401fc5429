/*
 * Records the rays that reach a surface and turns a chosen subset of them into a point cloud for
 * plotting or analysis. AddRayPair stores each hit as a DetectorEntity that starts selected.
 * Selection is then narrowed or widened by the three Detector selection methods, which apply a
 * Func<int, double, bool> predicate to each stored index. The Detector's per-index Is* methods
 * match that signature, so they can be passed directly as the predicate. GeneratePoint3dContainer
 * finally reads only the entries still selected, so selection calls must come before generation.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RayTracerDataModel
{
    /// <summary>
    /// Container for incident and reflected/refracted ray.
    /// </summary>
    public class DetectorEntity
    {
        /// <summary>
        /// The whole emitted ray is kept, while only the direction of the incident ray is stored.
        /// </summary>
        public Ray EmittedRay;
        public DifVector IncidentDirection;
        public bool Selected;


        /// <summary>
        /// Bit-sum of conditions over EmittedRays.
        /// </summary>
        /// <param name="condition"></param>
        public void SelectIf(bool condition)
        {
            // A logical OR forms a union: an entry that is already selected stays selected
            // whatever the condition is, and false | true gives true.
            Selected |= condition;
        }

        /// <summary>
        /// Sets selection to the given condition.
        /// </summary>
        /// <param name="condition"></param>
        public void SelectOnlyIf(bool condition)
        {
            // Replaces any earlier selection state, so this is the call to use to start a fresh
            // filter.
            Selected = condition;
        }

        /// <summary>
        /// Deselects when the condition holds.
        /// </summary>
        /// <param name="condition"></param>
        public void DeselectIf(bool condition)
        {
            // AND NOT removes matches: a true condition clears the flag, and a false condition
            // leaves it unchanged, so true & !true gives false.
            Selected &= !condition;
        }

        /// <summary>
        /// The comparisons are strict, so a value equal to x fails both the Greater and the Lower
        /// test.
        /// </summary>
        public bool IsXGreater(double x) { return EmittedRay.Position.X > x; }
        public bool IsXLower(double x) { return EmittedRay.Position.X < x; }

        public bool IsYGreater(double x) { return EmittedRay.Position.Y > x; }
        public bool IsYLower(double x) { return EmittedRay.Position.Y < x; }

        public bool IsZGreater(double x) { return EmittedRay.Position.Z > x; }
        public bool IsZLower(double x) { return EmittedRay.Position.Z < x; }

        /// <summary>
        /// A, B and C test the X, Y and Z components of the emitted ray's direction, not its
        /// position.
        /// </summary>
        public bool IsAGreater(double x) { return EmittedRay.Direction.X > x; }
        public bool IsALower(double x) { return EmittedRay.Direction.X < x; }

        public bool IsBGreater(double x) { return EmittedRay.Direction.Y > x; }
        public bool IsBLower(double x) { return EmittedRay.Direction.Y < x; }

        public bool IsCGreater(double x) { return EmittedRay.Direction.Z > x; }
        public bool IsCLower(double x) { return EmittedRay.Direction.Z < x; }

        public bool IsJacobianGreater(double x) { return EmittedRay.Position.Jacobian_XY > x; }
        public bool IsJacobianLower(double x) { return EmittedRay.Position.Jacobian_XY < x; }

        public bool IsFluxGreater(double x) { return EmittedRay.Flux > x; }
        public bool IsFluxLower(double x) { return EmittedRay.Flux < x; }

        public bool IsWavelengthGreater(double x) { return EmittedRay.Wavelength > x; }
        public bool IsWavelengthLower(double x) { return EmittedRay.Wavelength < x; }

        /// <summary>
        /// This is an exact integer match, not a threshold.
        /// </summary>
        public bool IsPropagated(int n) { return EmittedRay.PropagatedTimes == n; }
        public bool IsInMedium(int n) { return EmittedRay.MediumId == n; }
        public bool ComesFromObject(int n) { return EmittedRay.ObjectId == n; }
        public bool ComesFromSource(int n) { return EmittedRay.SourceId == n; }

        /// <summary>
        /// Status is cast to int, and any non-negative value counts as alive.
        /// </summary>
        public bool IsAlive() { return (int)EmittedRay.Status >= 0; }
    }

    /// <summary>
    /// Virtual detector.
    /// Container for all point of interest at output (pair of incident ray and emitted ray).
    /// </summary>
    public class Detector : SimulationEntity
    {
        /// <summary>
        /// Entries are kept in insertion order, and the list position is the index the predicates
        /// receive.
        /// </summary>
        private List<DetectorEntity> detectorEntities;
        private int id;
        private int physicalObjectId;
        public int Id
        {
            // There is no setter, so the id only changes through the constructors or Initialize.
            get { return id; }
        }
        public int PhysicalObjectId
        {
            get { return physicalObjectId; }
            set { physicalObjectId = value; }
        }
        public List<DetectorEntity> DetectorEntities
        {
            get { return detectorEntities; }
        }


        /// <summary>
        /// User defined detector id.
        /// </summary>
        /// <param name="_id"></param>
        public Detector(int _id)
        {
            id = _id;
            detectorEntities = new List<DetectorEntity>();
            // A value of -1 means no object is connected, so IsValid stays false until
            // PhysicalObjectId is set.
            physicalObjectId = -1;
        }
        /// <summary>
        /// User defined detector id to be connected with given PhysicalObject.
        /// </summary>
        /// <param name="_id"></param>
        /// <param name="physicalObject"></param>
        public Detector(int _id, ref PhysicalObject physicalObject)
            : this(_id)
        {
            // Links both ways: the object receives this detector's id, and the detector stores the
            // object's id.
            physicalObject.DetectorId = _id;
            physicalObjectId = physicalObject.Id;
        }
        /// <summary>
        /// Fully initialization needed.
        /// </summary>
        public Detector()
        {
            detectorEntities = new List<DetectorEntity>();
            // With both ids at -1, IsValid returns false until Initialize and PhysicalObjectId
            // have both been set.
            id = -1;
            physicalObjectId = -1;
        }

        /// <summary>
        /// Initializer callable from ActiveSystem.
        /// </summary>
        public void Initialize(int _id)
        {
            id = _id;
        }

        /// <summary>
        /// Logical switch.
        /// </summary>
        /// <returns></returns>
        public bool IsValid()
        {
            // Both ids must be non-negative, and zero counts as valid.
            return ((id >= 0) && (physicalObjectId >= 0));
        }

        /// <summary>
        /// Save copy of both incident and output ray.
        /// </summary>
        /// <param name="incidentRay"></param>
        /// <param name="emittedRay"></param>
        public void AddRayPair(Ray incidentRay, Ray emittedRay)
        {
	        DetectorEntity lv = new DetectorEntity();
	        lv.EmittedRay = emittedRay;
	        lv.IncidentDirection = incidentRay.Direction;
	        // New entries start selected. SelectIf therefore cannot narrow them, and SelectOnlyIf
	        // or DeselectIf is needed to filter.
	        lv.Selected = true;
	
	        detectorEntities.Add(lv);
        }
        /// <summary>
        /// Generating Point3d data container from recorded rays (given by detectorInput/detectorOutput keywords).
        /// </summary>
        /// <param name="input">diPosition or diDirection</param>
        /// <param name="output">doFlux, doSpot, doIrradiance_AB, doIrradiance_XY</param>
        /// <param name="affine">Transformation to local parametric coordinates of the surface (calculates Jacobian of this transformation, when containers has Dimensions=3).</param>
        /// <param name="parametrisation">First factor in irradiance calculation.</param>
        /// <returns>Point3d data container</returns>
        public Point3dContainer GeneratePoint3dContainer(DetectorInput input, DetectorOutput output, Affine affine = null, Parametrisation parametrisation = Parametrisation.DirectionCosines)
        {
	        Point3dContainer pointlist = new Point3dContainer();
	
	        // Input and output pairs without a case, such as diDirection with an irradiance
	        // output, match nothing and return an empty container.
	        switch( input )
	        {
	        case DetectorInput.diPosition:

		        switch( output )
		        {
		        case DetectorOutput.doFlux:
		            for (int i = 0; i < detectorEntities.Count; i++) {
			            // The ray position is the point and the flux is the value attached to it.
			            // Entries that are not selected are skipped.
			            if (detectorEntities[i].Selected) pointlist.Feed(detectorEntities[i].EmittedRay.Position, (double)detectorEntities[i].EmittedRay.Flux, true);
		            }
			        break;
		        case DetectorOutput.doSpot:
			        for (int i = 0; i < detectorEntities.Count; i++) {
				        // Each selected ray is fed with weight 1.0, so every hit counts equally
				        // whatever its flux.
				        if (detectorEntities[i].Selected) pointlist.Feed(detectorEntities[i].EmittedRay.Position, 1.0, true);
			        }
			        break;
		        case DetectorOutput.doIrradiance_AB:
		            // A null affine is replaced by a default-constructed Affine before the
		            // irradiance is computed.
		            if (affine == null) affine = new Affine();
			        for (int i = 0; i < detectorEntities.Count; i++) {
				        if (detectorEntities[i].Selected) pointlist.Feed(detectorEntities[i].EmittedRay.Position, (double)detectorEntities[i].EmittedRay.CalculateIrradiance_AB(affine, parametrisation), true);
			        }
			        break;
		        case DetectorOutput.doIrradiance_XY:
		            if (affine == null) affine = new Affine();
			        for (int i = 0; i < detectorEntities.Count; i++) {
				        // The XY irradiance takes only the affine, so the parametrisation argument
				        // has no effect in this case.
				        if (detectorEntities[i].Selected) pointlist.Feed(detectorEntities[i].EmittedRay.Position, (double)detectorEntities[i].EmittedRay.CalculateIrradiance_XY(affine), true);
			        }
			        break;
		        }
		        break;
	        // The direction vector is fed in place of the position, so the points lie in direction
	        // space.
	        case DetectorInput.diDirection:

		        switch( output )
		        {
		        case DetectorOutput.doFlux:
		            for (int i = 0; i < detectorEntities.Count; i++) {
			            if (detectorEntities[i].Selected) pointlist.Feed(detectorEntities[i].EmittedRay.Direction, (double)detectorEntities[i].EmittedRay.Flux, true);
		            }
			        break;
		        case DetectorOutput.doSpot:
			        for (int i = 0; i < detectorEntities.Count; i++) {
				        if (detectorEntities[i].Selected) pointlist.Feed(detectorEntities[i].EmittedRay.Direction, 1.0, true);
			        }
			        break;
		        }
		        break;
	        }

	        // A detector with no entries, or with none selected, returns an empty container.
	        return pointlist;
        }

        /// <summary>
        /// Unification method (True).
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="value"></param>
        public void SelectIf(Func<int, double, bool> condition, double value = 0)
        {
	        // The predicate receives each entry's index together with the unchanged value. For
	        // example, SelectOnlyIf(IsXGreater, 2.0) followed by DeselectIf(IsFluxLower, 0.1)
	        // keeps the hits with X above 2.0 and flux of at least 0.1.
	        for (int i = 0; i < detectorEntities.Count; i++) 
	        {
		        detectorEntities[i].SelectIf(condition(i, value));
	        }
        }

        /// <summary>
        /// Unification method (True).
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="value"></param>
        public void SelectOnlyIf(Func<int, double, bool> condition, double value = 0)
        {
	        for (int i = 0; i < detectorEntities.Count; i++) 
	        {
		        detectorEntities[i].SelectOnlyIf(condition(i, value));
	        }
        }

        /// <summary>
        /// Opposite of Select method (True).
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="value"></param>
        public void DeselectIf(Func<int, double, bool> condition, double value = 0)
        {
	        for (int i = 0; i < detectorEntities.Count; i++) 
	        {
		        detectorEntities[i].DeselectIf(condition(i, value));
	        }
        }

        /// <summary>
        /// The (int, double) signature matches the predicate type of the selection methods. An
        /// index outside the list throws ArgumentOutOfRangeException.
        /// </summary>
        public bool IsXGreater(int dEntityPos, double x) { return detectorEntities[dEntityPos].IsXGreater(x); }
        public bool IsXLower(int dEntityPos, double x) { return detectorEntities[dEntityPos].IsXLower(x); }

        public bool IsYGreater(int dEntityPos, double x) { return detectorEntities[dEntityPos].IsYGreater(x); }
        public bool IsYLower(int dEntityPos, double x) { return detectorEntities[dEntityPos].IsYLower(x); }

        public bool IsZGreater(int dEntityPos, double x) { return detectorEntities[dEntityPos].IsZGreater(x); }
        public bool IsZLower(int dEntityPos, double x) { return detectorEntities[dEntityPos].IsZLower(x); }

        public bool IsAGreater(int dEntityPos, double x) { return detectorEntities[dEntityPos].IsAGreater(x); }
        public bool IsALower(int dEntityPos, double x) { return detectorEntities[dEntityPos].IsALower(x); }

        public bool IsBGreater(int dEntityPos, double x) { return detectorEntities[dEntityPos].IsBGreater(x); }
        public bool IsBLower(int dEntityPos, double x) { return detectorEntities[dEntityPos].IsBLower(x); }

        public bool IsCGreater(int dEntityPos, double x) { return detectorEntities[dEntityPos].IsCGreater(x); }
        public bool IsCLower(int dEntityPos, double x) { return detectorEntities[dEntityPos].IsCLower(x); }

        public bool IsJacobianGreater(int dEntityPos, double x) { return detectorEntities[dEntityPos].IsJacobianGreater(x); }
        public bool IsJacobianLower(int dEntityPos, double x) { return detectorEntities[dEntityPos].IsJacobianLower(x); }

        public bool IsFluxGreater(int dEntityPos, double x) { return detectorEntities[dEntityPos].IsFluxGreater(x); }
        public bool IsFluxLower(int dEntityPos, double x) { return detectorEntities[dEntityPos].IsFluxLower(x); }

        public bool IsWavelengthGreater(int dEntityPos, double x) { return detectorEntities[dEntityPos].IsWavelengthGreater(x); }
        public bool IsWavelengthLower(int dEntityPos, double x) { return detectorEntities[dEntityPos].IsWavelengthLower(x); }

        /// <summary>
        /// The threshold is cast to int, which truncates it: 2.9 becomes 2, so IsPropagated(i, 2.9)
        /// tests for exactly 2 propagations.
        /// </summary>
        public bool IsPropagated(int dEntityPos, double x) { return detectorEntities[dEntityPos].IsPropagated((int)x); }
        public bool IsInMedium(int dEntityPos, double x) { return detectorEntities[dEntityPos].IsInMedium((int)x); }
        public bool ComesFromObject(int dEntityPos, double x) { return detectorEntities[dEntityPos].ComesFromObject((int)x); }
        public bool ComesFromSource(int dEntityPos, double x) { return detectorEntities[dEntityPos].ComesFromSource((int)x); }

        /// <summary>
        /// x is ignored here and exists only so the method fits the predicate signature.
        /// </summary>
        public bool IsAlive(int dEntityPos, double x) { return detectorEntities[dEntityPos].IsAlive(); }
        /// <summary>
        /// Selects every x-th entry by index: x = 3 matches indices 0, 3, 6 and so on. x is
        /// truncated to int first, so any x in the range -1 &lt; x &lt; 1 becomes 0 and the integer
        /// modulo throws DivideByZeroException.
        /// </summary>
        public bool IsEvery(int dEntityPos, double x) { return (dEntityPos % (int)x) == 0; }
    }
}
