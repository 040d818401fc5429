/*
 * Models a surface made by sweeping a planar edge spline about an axis through a given angle. It
 * works in a local frame where the profile lies in the ZX plane and x and y span a circle about z.
 * Construction aligns the spline into that frame, stores the resulting affine in the inherited
 * transformation, and derives a hit capacity and bounding box from the spline points. Ray
 * intersection passes the ray to the spline's revolved routine and keeps only forward hits whose
 * angle lies inside the sweep. Normals and derivatives are evaluated from a hit's segment index
 * and its curve and angle parameters, with double and Difvar overloads following the same path.
 */
using System;
using System.Collections.Generic;
using RTMath;

namespace RayTracerData
{

    public class EdgeRevolved : EdgeGeometry
    {

        /// <summary>
        /// Index into the ess list that every query reads; it selects the profile spline and is
        /// taken from the spline's Id in InitEdgeRevolved.
        /// </summary>
        private int edgeSplineId;
        /// <summary>
        /// Hits per ray this surface can report, twice the spline's own MaxHits; both intersection
        /// overloads size their scratch buffers with it.
        /// </summary>
        private int maxHits;
        /// <summary>
        /// Local bounds: x and y span plus or minus the largest profile |x|, and z spans the
        /// profile's own z range.
        /// </summary>
        private Box staticLocalBox;
        
        /// <summary>
        /// Axis direction and a point on it, used by the first two constructors to align the
        /// spline; the Affine constructor does not set them.
        /// </summary>
        private Vector rotationDirection;
        private Vector positionVector;
        /// <summary>
        /// Sweep angle in radians, compared against 2π; values of at least 1e-10 sweep upward from
        /// 0, while smaller values, zero included, select the negative-sweep rules in the filters
        /// and flip the double normal.
        /// </summary>
        private double rotationAngle;

        
        
        /// <summary>
        /// Looks up segment noBezier of the profile spline and hands its X and Z control
        /// coordinates, with u and v, to the SweepAxis routine for its type, which fills grad_t and
        /// grad_phi; only lines and weighted quadratic Béziers are handled, and any other type or
        /// an index outside [0, NumberSegments-1] throws.
        /// </summary>
        public override void GetDerivativesLocal(double u, double v, int noBezier, List<EdgeSpline> ess, 
                                                 ref Vector grad_t, ref Vector grad_phi)
        {
            if (noBezier < 0 || noBezier >= ess[edgeSplineId].NumberSegments)
                throw new ArgumentOutOfRangeException("Number of Bezier point noBezier has to be an integer in the interval [0," + (ess[edgeSplineId].NumberSegments - 1) + "]");
            
            EdgeSegment curve_seg = ess[edgeSplineId].GetSegment(noBezier);
            switch (curve_seg.Type)
            {
                case EdgeSegmentType.esLine:
                    // Only X and Z are passed because the aligned profile lies in the ZX plane.
                    SweepAxis.LocalDerivativeLine(curve_seg.FirstPoint.X, curve_seg.FirstPoint.Z, 
                                                  curve_seg.LastPoint.X, curve_seg.LastPoint.Z, u, v, ref grad_t, ref grad_phi);
                break;
                case EdgeSegmentType.esBezier2:
                    // The cast relies on esBezier2 segments being BezierSegment instances; any
                    // other object throws InvalidCastException here.
                    BezierSegment curve_seg2 = (BezierSegment)curve_seg;
                    SweepAxis.LocalDerivativeBezier2(curve_seg.FirstPoint.X, curve_seg.FirstPoint.Z, 
                                                     curve_seg2.WeightPoint.X, curve_seg2.WeightPoint.Z, 
                                                     curve_seg.LastPoint.X, curve_seg.LastPoint.Z,
                                                     curve_seg2.Weight, u, v, ref grad_t, ref grad_phi);
                break;
                default:
                throw new ArgumentException("Unsupported segment type");
            }
        }
        
        
        /// <summary>
        /// Same segment dispatch as GetDerivativesLocal but into the revolved-normal routines, then
        /// scales to unit length in Difvar arithmetic; the sign is returned as computed, whatever
        /// rotationAngle is.
        /// </summary>
        public override DifVector GetNormalLocal(DifVector position, Difvar u, Difvar v, 
                                                 int noBezier, List<EdgeSpline> ess)
        {
            Difvar nx = new Difvar(0.0, false);
            Difvar ny = new Difvar(0.0, false);
            Difvar nz = new Difvar(0.0, false);
            Difvar abs;
            DifVector result = new DifVector();
            
            if (noBezier < 0 || noBezier >= ess[edgeSplineId].NumberSegments)
                throw new ArgumentOutOfRangeException("Number of Bezier point noBezier has to be an integer in the interval [0," + (ess[edgeSplineId].NumberSegments - 1) + "]");
            EdgeSegment curve_seg = ess[edgeSplineId].GetSegment(noBezier);
            switch (curve_seg.Type)
            {
                case EdgeSegmentType.esLine:
                    SweepAxis.NormalRevolvedLine(curve_seg.FirstPoint.X, curve_seg.FirstPoint.Z, 
                                                 curve_seg.LastPoint.X, curve_seg.LastPoint.Z,
                                                 u, v, ref nx, ref ny, ref nz);
                break;
                case EdgeSegmentType.esBezier2:
                    BezierSegment curve_seg2 = (BezierSegment)curve_seg;
                    SweepAxis.NormalRevolvedBezier2(curve_seg.FirstPoint.X, curve_seg.FirstPoint.Z, 
                                                    curve_seg2.WeightPoint.X, curve_seg2.WeightPoint.Z, 
                                                    curve_seg.LastPoint.X, curve_seg.LastPoint.Z, 
                                                    curve_seg2.Weight, u, v, ref nx, ref ny, ref nz);                                      
                break;
                default:
                throw new ArgumentException("Unsupported segment type");
            }
            
            // Divides by the Euclidean length: a raw normal (3, 0, 4) has length 5 and becomes
            // (0.6, 0, 0.8).
            abs = Difvar.Sqrt(nx * nx + ny * ny + nz * nz);
            result.X = nx / abs;
            result.Y = ny / abs;
            result.Z = nz / abs;

            return result;
        }
        
        
        /// <summary>
        /// Gets every hit of the ray with the fully revolved spline, then compacts into the
        /// caller's arrays those in front of the origin whose angle lies in the sweep, returning
        /// how many were kept; the caller's arrays need room for every kept hit, and entries past
        /// the count are not written.
        /// </summary>
        public override int IntersectWithTransformedRay(DifRay transformedRay, List<EdgeSpline> ess, 
                                                        ref Difvar[] results, ref Difvar[] u, ref Difvar[] v, 
                                                        ref int[] noBezier)
        {
            // Revolving part of the geometry
            Difvar[] dtau = new Difvar[MaxHits];
            Difvar[] dt_curve = new Difvar[MaxHits];
            Difvar[] cphi = new Difvar[MaxHits];
            int[] noBez = new int[MaxHits];
            
            //Border part, only for partial revolved
            Difvar d;
            
            // Fills dt_curve with the curve parameter, cphi with the angle, dtau with the ray
            // parameter and noBez with the segment index for bez_no hits.
            int bez_no = ess[edgeSplineId].RayIntersectionTransformed4Revolved(transformedRay, ref dt_curve, ref cphi, 
                                                                               ref dtau, ref noBez, 0);
            int shift_index = 0;
            for (int i = 0; i < bez_no; i++)
            {
                // Moves angles below 1e-10 up by 2π so a positive sweep needs one comparison: for
                // rotationAngle π/2, cphi 0.3 stays 0.3 and is kept, while cphi -0.3 becomes about
                // 5.98 and is rejected.
                if (cphi[i] < 1e-10)
                    d = (2 * Math.PI) + cphi[i];
                else d = cphi[i];
                
                // Drops hits behind or within 1e-10 of the ray origin.
                if (dtau[i] >= 1e-10)
                {
                    if (rotationAngle >= 1e-10 && d <= rotationAngle)
                    {
                        results[shift_index] = dtau[i];
                        u[shift_index] = dt_curve[i];
                        v[shift_index] = cphi[i];
                        noBezier[shift_index] = noBez[i];
                        shift_index++;
                    }
                    else if (rotationAngle < 1e-10 && cphi[i] < 1e-10 && Difvar.Abs(cphi[i]) <= 
                        Math.Abs(rotationAngle))
                    {
                        // Negative sweep: keeps angles that are themselves below 1e-10 and no
                        // larger in magnitude than the sweep, so rotationAngle -π/2 keeps cphi
                        // -0.3 but not -2.0.
                        results[shift_index] = dtau[i];
                        u[shift_index] = dt_curve[i];
                        v[shift_index] = cphi[i];
                        noBezier[shift_index] = noBez[i];
                        shift_index++;
                    }
                     
                }

            }
            
            return shift_index;
            
        }
        
        
        
        
        #region Constructors
        /// <summary>
        /// Takes the axis as a line segment: rejects a spline whose IsAligned is already set,
        /// records axis and angle, aligns the spline into the local ZX frame about that axis and
        /// initialises from the returned affine.
        /// </summary>
        public EdgeRevolved(EdgeSpline edgeSpline, LineSegment rot_axis, double rot_angle)
          : base(1)
        {
            if (edgeSpline.IsAligned) throw new Exception("Edge is used by another object");
            
            SetRotation(rot_axis, rot_angle);
            
            Affine af = edgeSpline.Align(Plane_Specs.psZX, rotationDirection, positionVector, true);
           
            InitEdgeRevolved(edgeSpline, af);
        }
        
        /// <summary>
        /// Same as the segment form, but the axis comes as a start point and direction, and a zero
        /// direction is not rejected here.
        /// </summary>
        public EdgeRevolved(EdgeSpline edgeSpline, Vector start_point, Vector direction, double rot_angle)
          : base(1)
        {
            if (edgeSpline.IsAligned) throw new Exception("Edge is used by another object");
            
            SetRotation(start_point, direction, rot_angle);
            
            Affine af = edgeSpline.Align(Plane_Specs.psZX, rotationDirection, positionVector, true);
           
            InitEdgeRevolved(edgeSpline, af);
        }
        
        
        /// <summary>
        /// Uses a ready-made affine and runs neither the IsAligned check nor SetRotation, so
        /// rotationAngle stays 0 and the rules for a non-positive sweep apply.
        /// </summary>
        public EdgeRevolved(EdgeSpline edgeSpline, Affine af)
          : base(1)
        {
            InitEdgeRevolved(edgeSpline, af);
        }
        
        
        
        /// <summary>
        /// Stores the spline id, hit capacity and transformation, then scans the profile points for
        /// the bounding box.
        /// </summary>
        private void InitEdgeRevolved(EdgeSpline edgeSpline, Affine af)
        {
            // edgeSplineId is 0 when a constructor calls this, so the test passes and the id
            // always comes from the spline.
            if (edgeSplineId >= 0)
                edgeSplineId = edgeSpline.Id;
            
            // A spline reporting 4 hits gives 8 slots per ray here.
            maxHits = 2 * edgeSpline.MaxHits;
            
            transformation.Set(af);
            
            // These values are used later for the intersection
            double minX = 1.0E+20, minY = 1.0E+20, minZ = 1.0E+20;
            double maxX = -1.0E+20, maxY = -1.0E+20, maxZ = -1.0E+20, maxAbsX = -1.0E20;

            Vector[] points = edgeSpline.Points;
            
            for (int i = 0; i < points.Length; i++)
            {
                // Rotation about z carries each point round a circle of radius |x|, so x and y
                // both span plus or minus the largest |x|: points with x 2 and -3 give [-3, 3] for
                // both.
                maxAbsX = Math.Max(Math.Abs(points[i].X), maxAbsX);
                
                minX = -maxAbsX;
                maxX = maxAbsX;
                minY = -maxAbsX;
                maxY = maxAbsX;
                
                // Rotation leaves z unchanged, so its range is the points' own; with no points the
                // box keeps min 1e20 and max -1e20.
                minZ = Math.Min(minZ, points[i].Z);
                maxZ = Math.Max(maxZ, points[i].Z);
            }

            // we exactly know that only this extension matters
            staticLocalBox = new Box(minX, maxX, minY, maxY, minZ, maxZ);
            
            localBox = GetLocalBox();
        }
        
        
        /// <summary>
        /// Direction is LastPoint minus FirstPoint and FirstPoint is the position; a direction
        /// shorter than 1e-10 throws after the fields have already been written.
        /// </summary>
        private void SetRotation(LineSegment rot_axis, double rot_angle){
            rotationDirection = new Vector(); positionVector = new Vector();
            for(int i = 0; i<3; i++)
            {
                rotationDirection[i] = rot_axis.LastPoint[i] - rot_axis.FirstPoint[i];
                positionVector[i] = rot_axis.FirstPoint[i];
            }
            rotationAngle = rot_angle;
            if (Math.Abs(rotationDirection.Length) < 1e-10)
                throw new Exception("Revolved Object: Rotation Direction is zero!");
        }
        
        /// <summary>
        /// Copies components into new vectors rather than keeping the caller's objects, and accepts
        /// any direction, zero included.
        /// </summary>
        private void SetRotation(Vector start_point, Vector direction, double rot_angle){
            rotationDirection = new Vector(); positionVector = new Vector();
            for(int i = 0; i<3; i++)
            {
                rotationDirection[i] = direction[i];
                positionVector[i] = start_point[i];
            }
            rotationAngle = rot_angle;
        }
        
        #endregion

        public override int MaxHits { get { return maxHits; } }
        
        
        /// <summary>
        /// Returns the box computed at construction without recomputing it.
        /// </summary>
        public override Box GetLocalExtents()
        {
            return staticLocalBox;
        }
        
        
        /// <summary>
        /// Return the normal vector of the surface. 
        /// It is always defined towards the positive z-axis, this is why we change it here in the special case of revolve 0.
        /// Important: The local normal should face away from the object in the local system,
        /// this means in z-direction.
        /// </summary>
        public override Vector GetNormalLocal(Vector position, double u, double v, 
                                              int noBezier, List<EdgeSpline> ess)
        {
            double nx = 0.0, ny = 0.0, nz = 0.0;
            
            Vector result = new Vector();
            
            if (noBezier < 0 || noBezier >= ess[edgeSplineId].NumberSegments)
                throw new ArgumentOutOfRangeException("Number of Bezier point noBezier has to be an integer in the interval [0," + (ess[edgeSplineId].NumberSegments - 1) + "]");
            EdgeSegment curve_seg = ess[edgeSplineId].GetSegment(noBezier);
            switch (curve_seg.Type)
            {
                case EdgeSegmentType.esLine:
                    SweepAxis.NormalRevolvedLine(curve_seg.FirstPoint.X, curve_seg.FirstPoint.Z, 
                                                 curve_seg.LastPoint.X, curve_seg.LastPoint.Z,
                                                 u, v, ref nx, ref ny, ref nz);
                    break;
                case EdgeSegmentType.esBezier2:
                    BezierSegment curve_seg2 = (BezierSegment)curve_seg;
                    SweepAxis.NormalRevolvedBezier2(curve_seg.FirstPoint.X, curve_seg.FirstPoint.Z, 
                                                    curve_seg2.WeightPoint.X, curve_seg2.WeightPoint.Z, 
                                                    curve_seg.LastPoint.X, curve_seg.LastPoint.Z, 
                                                    curve_seg2.Weight, u, v, ref nx, ref ny, ref nz);                                      
                break;
                default:
                throw new ArgumentException("Unsupported segment type");
            }
            
            // Same unit scaling as the Difvar overload, before the sign rule below.
            double abs = Math.Sqrt(nx * nx + ny * ny + nz * nz);
            result[0] = nx/abs;
            result[1] = ny/abs;
            result[2] = nz/abs;

            // if rotationAngle is zero, normal vector has to face outwards.
            if (rotationAngle < 1e-10) {
                result = -result;
            }
                
            return result;
        }
        
        
        /// <summary>
        /// Same filtering as the Difvar overload, with one more rule for non-positive sweeps that
        /// also accepts positive angles lying in the equivalent range just below 2π.
        /// </summary>
        public override int IntersectWithTransformedRay(Ray transformedRay, List<EdgeSpline> ess, 
                                                        ref double[] tau, ref double[] t_curve, ref double[] sol_phi, 
                                                        ref int[] noBezier)
        {
            // Revolving part of the geometry
            double[] dtau = new double[MaxHits];
            double[] dt_curve = new double[MaxHits];
            double[] cphi = new double[MaxHits];
            int[] noBez = new int[MaxHits];
            
            //Border part, only for partial revolved
            double d = 0;
            double d_dash = 0;
            
            int bez_no = ess[edgeSplineId].RayIntersectionTransformed4Revolved(transformedRay, ref dt_curve, ref cphi, 
                                                                               ref dtau, ref noBez, 0);
            int shift_index = 0;
            for (int i = 0; i < bez_no; i++)
            {
                if (cphi[i] < 1e-10)
                    d = (2 * Math.PI) + cphi[i];
                else d = cphi[i];
                
                // d_dash is where the accepted range starts in [0, 2π] terms: rotationAngle -π/2
                // gives 1.5π, exactly -2π gives 2π and 0 gives 2π; for a magnitude above 2π
                // neither branch runs and d_dash keeps its earlier value.
                if (rotationAngle < 1e-10 && Math.Abs(rotationAngle) < (2 * Math.PI))
                    d_dash = (2 * Math.PI) + rotationAngle;
                else if (rotationAngle < 1e-10 && Math.Abs(rotationAngle) == (2 * Math.PI))
                    d_dash = (-rotationAngle);
                
                if (dtau[i] >= 1e-10)
                {
                    if (rotationAngle >= 1e-10 && d <= rotationAngle)
                    {
                        tau[shift_index] = dtau[i];
                        t_curve[shift_index] = dt_curve[i];
                        sol_phi[shift_index] = cphi[i];
                        noBezier[shift_index] = noBez[i];
                        shift_index++;
                    }
                    else if (rotationAngle < 1e-10 && cphi[i] < 1e-10
                        && Math.Abs(cphi[i]) <= Math.Abs(rotationAngle))
                    {
                        tau[shift_index] = dtau[i];
                        t_curve[shift_index] = dt_curve[i];
                        sol_phi[shift_index] = cphi[i];
                        noBezier[shift_index] = noBez[i];
                        shift_index++;
                    }
                    else if (rotationAngle < 1e-10 && (d >= d_dash || d_dash >= (2 * Math.PI)))
                    {
                        // Accepts d at or beyond d_dash, so for -π/2 a cphi of 5.0 passes since
                        // 5.0 ≥ 4.71; once d_dash reaches 2π, as for a sweep of 0 or -2π, every
                        // forward hit is kept and a zero angle acts as a full revolution.
                        tau[shift_index] = dtau[i];
                        t_curve[shift_index] = dt_curve[i];
                        sol_phi[shift_index] = cphi[i];
                        noBezier[shift_index] = noBez[i];
                        shift_index++;
                    }
                     
                }

            }
            
            return shift_index;
        }
    }
}
