/*
 * Builds monochromatic rays on a regular grid of cell centres that covers an aperture's bounding
 * box, keeping only the points that the aperture's IsInside accepts. Initialize counts those
 * points once into nrays, and every generator walks the grid in the same order, x outer and y
 * inner, so ray k is the k-th accepted point. RayFirst and RayNext step a stored cursor through
 * the grid one ray at a time, while both GenerateRays overloads rescan from the start and leave
 * that cursor alone. GetRayAt turns a grid point into a ray and, after RaysDirection or
 * RaysPosition, overrides its direction with a fixed vector or one through a point.
 */
namespace RayTracerDataModel
{
    public class LightSourceGridRect : LightSourceMonochromatic
    {
        Aperture aperture;
        /// <summary>
        /// Null until RaysDirection or RaysPosition is called; whether it holds a vector or a point
        /// picks the branch GetRayAt takes.
        /// </summary>
        DifVector directionOrPosition;
        int raysXCount;
        int raysYCount;
        /// <summary>
        /// Count of grid points inside the aperture, set by Initialize; RayNext, RayIsLast and the
        /// start/n overload stop at this count.
        /// </summary>
        int nrays;
        /// <summary>
        /// Flux each ray starts with; it is -1 until Initialize sets it to 1.0.
        /// </summary>
        double uflux;
        /// <summary>
        /// Point mode only: when true, GetRayAt leaves the ray at the point instead of propagating
        /// it by l.
        /// </summary>
        bool moveToFocus;
        /// <summary>
        /// Point mode only: when true, rays head toward the point rather than away from it.
        /// </summary>
        bool focus;
        /// <summary>
        /// Cursor of the last ray returned by GenerateOneRay, as grid indices and coordinates, so
        /// the next call resumes one cell further in y.
        /// </summary>
        double x_curr;
        double y_curr;
        int i_curr;
        int j_curr;

        public LightSourceGridRect(Affine _transformation, double _wavelength,
                        int _raysXCount, int _raysYCount, Aperture _aperture,
                        bool _directionSign = true)
                                : base(_transformation, _wavelength, _directionSign)
        {
            aperture = _aperture;
            directionOrPosition = null;
            raysXCount = _raysXCount;
            raysYCount = _raysYCount;
            uflux = -1.0;
            moveToFocus = false;
            focus = false;
            Difvar.reset();
            Initialize();
        }
        /// <summary>
        /// Shorthand for a RECTANGLE aperture built from rectX and rectY, with the other aperture
        /// arguments zero and directionSign true.
        /// </summary>
        public LightSourceGridRect(Affine _transformation, double _wavelength,
                                int _raysXCount, int _raysYCount,
                                    double rectX, double rectY) :
            this(_transformation, _wavelength, _raysXCount, _raysYCount,
                                    new Aperture(ApertureType.RECTANGLE, rectX, rectY, 0.0, 0.0, 0.0),
                                    true)
        { }
        public override int NRays { get { return nrays; } }

        /// <summary>
        /// Places cell centres: the 2*Ap_x by 2*Ap_y box is cut into raysXCount by raysYCount
        /// cells, and the first centre sits half a cell in from the lower edge, shifted by the
        /// decentre. For Ap_x = 1 and raysXCount = 4, delta_x = 0.5 and x runs -0.75, -0.25, 0.25,
        /// 0.75. Only HEXAGON, RECTANGLE and ELLIPSE are handled; any other type throws.
        /// </summary>
        private void GetApertureRange(ref double xmin, ref double xrange, ref double delta_x,
                                    ref double ymin, ref double yrange, ref double delta_y)
        {

            switch (aperture.Type)
            {
                case ApertureType.HEXAGON:
                case ApertureType.RECTANGLE:
                case ApertureType.ELLIPSE:
                    xrange = 2.0 * aperture.Ap_x;
                    delta_x = xrange / this.raysXCount;
                    xmin = -aperture.Ap_x + 0.5 * delta_x + aperture.Decenter_x;

                    yrange = 2.0 * aperture.Ap_y;
                    delta_y = yrange / this.raysYCount;
                    ymin = -aperture.Ap_y + 0.5 * delta_y + aperture.Decenter_y;
                    break;
                default:
                    throw (new System.NotImplementedException("others not implemented"));
            }
        }
        /// <summary>
        /// Counts the accepted grid points into nrays with the same scan the generators use, and
        /// parks the cursor on the first grid point. A zero raysXCount or raysYCount leaves nrays
        /// at 0.
        /// </summary>
        private void Initialize()
        {
            double xrange = 0.0;
            double yrange = 0.0;
            double delta_x = 0.0;
            double delta_y = 0.0;
            double xmin = 0.0;
            double ymin = 0.0;
            GetApertureRange(ref xmin, ref xrange, ref delta_x, ref ymin, ref yrange, ref delta_y);

            nrays = 0;
            x_curr = xmin;
            y_curr = ymin;
            i_curr = 0;
            j_curr = 0;
            switch (aperture.Type)
            {
                case ApertureType.HEXAGON:
                case ApertureType.RECTANGLE:
                case ApertureType.ELLIPSE:
                    double x = xmin;
                    double y = ymin;
                    for (int i = 0; i < this.raysXCount; i++)
                    {
                        // y restarts for each column while x keeps accumulating.
                        y = ymin;
                        for (int j = 0; j < this.raysYCount; j++)
                        {
                            if (aperture.IsInside(x, y)) nrays++;
                            y += delta_y;
                        }
                        x += delta_x;
                    }
                    break;
                default:
                    throw (new System.NotImplementedException("others not implemented"));
            }
            uflux = 1.0;
        }
        /// <summary>
        /// Builds the ray for grid point (x, y) at z = 0 and hands it to ModifyRay; newindependent
        /// goes straight to the Ray constructor. With no override the transformed ray keeps its own
        /// direction, and its start direction and position are recorded from it.
        /// </summary>
        private Ray GetRayAt(double x, double y, bool newindependent = false)
        {
            Ray ray_;

            // A point override uses the Ray constructor that takes no direction, since the
            // direction is computed further down.
            if ((directionOrPosition == null) || (((Vector)directionOrPosition).IsVector()))
            { ray_ = new Ray(x, y, 0.0, 0.0, 0.0, 1.0, uflux, wavelength, true, newindependent); }
            else
            { ray_ = new Ray(x, y, 0.0, 0.0, 0.0, uflux, wavelength, true, newindependent, false); }

            Ray ret = ModifyRay(ray_);
            if (directionOrPosition == null)
            {
                ret.Startdirection = (Vector)ret.Direction;
                ret.Startposition = (Vector)ret.Position;
                return ret;
            }

            if (((Vector)directionOrPosition).IsVector())
            {
                // With a direction override, flux is scaled by the dot product of the transformed
                // direction and the stored unit vector, which is the cosine of the angle between
                // them when both have unit length; Startflux then records the scaled value.
                double cosangle = Vector.Dot((Vector)ret.Direction, (Vector)directionOrPosition);
                ret.Direction = directionOrPosition;
                ret.Flux *= cosangle;
                ret.Startflux = ret.Flux;
                ret.Startdirection = (Vector)ret.Direction;
                ret.Startposition = (Vector)ret.Position;
            }
            else if (((Vector)directionOrPosition).IsPoint())
            {
                // Direction from the point to the ray's position. Its x and y values are copied
                // with derivative seeds 1 and 0 on the first and second variable, so X and Y of
                // the direction act as the two independent variables.
                DifVector unit = (ret.Position - directionOrPosition).Unit;
                ret.Direction.X.V = unit.X.V;
                ret.Direction.X.Dv[0] = 1;
                ret.Direction.X.Dv[1] = 0;
                ret.Direction.Y.V = unit.Y.V;
                ret.Direction.Y.Dv[0] = 0;
                ret.Direction.Y.Dv[1] = 1;
                // Z is rebuilt as the root of 1 - X² - Y², its sign chosen so the direction equals
                // -unit when focus is set (pointing at the point) and +unit otherwise; computing
                // it through Difvar carries the X and Y derivatives into Z.
                if (focus)
                {
                    ret.Direction.X.V = -ret.Direction.X.V;
                    ret.Direction.Y.V = -ret.Direction.Y.V;
                    if (unit.Z.V < 0) ret.Direction.Z = Difvar.Sqrt(1 - (ret.Direction.X * ret.Direction.X + ret.Direction.Y * ret.Direction.Y));
                    else ret.Direction.Z = -Difvar.Sqrt(1 - (ret.Direction.X * ret.Direction.X + ret.Direction.Y * ret.Direction.Y));
                }
                else
                {
                    if (unit.Z.V < 0) ret.Direction.Z = -Difvar.Sqrt(1 - (ret.Direction.X * ret.Direction.X + ret.Direction.Y * ret.Direction.Y));
                    else ret.Direction.Z = Difvar.Sqrt(1 - (ret.Direction.X * ret.Direction.X + ret.Direction.Y * ret.Direction.Y));
                }
                ret.Startdirection = (Vector)ret.Direction;
                
                // Step along Direction that covers the z gap between the grid position and the
                // point, so l * Direction.Z equals that gap; it must be taken before MoveTo
                // changes Position.
                Difvar l = (ret.Position.Z - directionOrPosition.Z) / ret.Direction.Z;

                ret.MoveTo(directionOrPosition);
                ret.Startposition = (Vector)ret.Position;
                if (!moveToFocus)
                {
                  // we need movement perpendicular to the guiding direction to  keep the same phase, in current version, we assume constant phase on plane
                  // This calculation assumes, the phase depends without further dominated dependencies on the three position coefficients
                    ret = ret.Propagate(l, 0.0);      // ray mirror to z-coordinate of directionOrPosition, rep. we move first point in direction back to given z-coordinate
                    // Startposition is recorded again after the propagation, replacing the value
                    // taken at the point.
                    ret.Startposition = (Vector)ret.Position;
                }
            }
            return ret;
        }

        /// <summary>
        /// Finds the next accepted grid point for RayFirst and RayNext. With first the scan starts
        /// at index (0, 0); otherwise it resumes one cell after the stored cursor, so RayNext
        /// relies on the cursor left by the previous call and RayFirst has to come first. Only the
        /// first ray is built with newindependent true.
        /// </summary>
        private Ray GenerateOneRay(bool first = false)
        {
            double xrange = 0.0;
            double yrange = 0.0;
            double delta_x = 0.0;
            double delta_y = 0.0;
            double xmin = 0.0;
            double ymin = 0.0;
            GetApertureRange(ref xmin, ref xrange, ref delta_x, ref ymin, ref yrange, ref delta_y);

            int i, j;
            double x, y;
            if (first)
            {
                i = 0;j=0;x = xmin;y=ymin;
            }
            else
            {
                i = i_curr;j=j_curr+1;x = x_curr;y=y_curr+delta_y;
            }
            while (i < raysXCount)
            {
                while (j < raysYCount)
                {
                    if (aperture.IsInside(x, y))
                    {
                        i_curr = i;
                        j_curr = j;
                        x_curr = x;
                        y_curr = y;
                        Ray ret = GetRayAt(x, y, first);
                        return ret;        
                    }
                    j++;y+=delta_y;
                }
                // End of a column: y wraps to ymin and x moves on one cell.
                j=0;
                y=ymin;
                i++;x+=delta_x;
            }
                
            // Reached only when no accepted grid point is left after the cursor, for example when
            // nrays is 0.
            throw (new System.IndexOutOfRangeException("too many rays"));

        }
        public void RaysDirection(DifVector direction)
        {
            // Stored as a unit vector, so the dot product in GetRayAt yields a cosine.
            directionOrPosition = new DifVector(VectorType.VECTOR, direction);
            directionOrPosition = directionOrPosition.Unit;
        }
        /// <summary>
        /// Switches to point mode; later rays point toward or away from position, as worked out in
        /// GetRayAt.
        /// </summary>
        public void RaysPosition(DifVector position, bool _moveToFocus=false, bool _focus=false)
        {
            directionOrPosition = new DifVector(VectorType.POINT, position);
            moveToFocus = _moveToFocus;
            focus = _focus;
        }
        public override Ray RayFirst()
        {
            Ray ret = GenerateOneRay(true);
            generatedRays = 1;
            return ret;
        }
        public override Ray RayNext()
        {
            // Rejects the call once nrays rays have come out, counting the one from RayFirst.
            if (generatedRays >= nrays) throw (new System.IndexOutOfRangeException("too many rays"));
            Ray ret = GenerateOneRay(false);
            generatedRays++;
            return ret;
        }
        public override bool RayIsLast() { return (generatedRays >= nrays); }

        /// <summary>
        /// Rescans the grid from its start, apart from the RayFirst/RayNext cursor, appending up to
        /// maxCount rays (no limit when maxCount &lt;= 0). Only the first ray added by this call
        /// gets newindependent true. The return value is the list's whole Count, including entries
        /// it held before.
        /// </summary>
        public override int GenerateRays(ref System.Collections.Generic.List<Ray> outputRays, int maxCount = 0)
        {
            double xrange = 0.0;
            double yrange = 0.0;
            double delta_x = 0.0;
            double delta_y = 0.0;
            double xmin = 0.0;
            double ymin = 0.0;
            GetApertureRange(ref xmin, ref xrange, ref delta_x, ref ymin, ref yrange, ref delta_y);

            double x = xmin;
            double y = ymin;

            int i = 0; int j = 0; int rayscreated=0;
            for (i = 0; ((i < raysXCount) && ((maxCount <= 0) || (rayscreated < maxCount))); i++)
            {
                y = ymin;
                for (j = 0; ((j < raysYCount) && ((maxCount <= 0) || (rayscreated < maxCount))); j++)
                {
                    if (aperture.IsInside(x, y))
                    {                        
                        outputRays.Add(GetRayAt(x, y, rayscreated == 0));
                        rayscreated++;
                    }
                    y += delta_y;
                }
                x += delta_x;
            }
            return outputRays.Count;
        }
        /// <summary>
        /// Appends the accepted points with scan indices start to start+n-1, counting from 0;
        /// earlier points are only counted, not built. With start = 3 and n = 2 it adds the fourth
        /// and fifth accepted points. newindependent is true only for index 0, so only when start
        /// is 0.
        /// </summary>
        public override int GenerateRays(ref System.Collections.Generic.List<Ray> outputRays, int start, int n)
        {
            double xrange = 0.0;
            double yrange = 0.0;
            double delta_x = 0.0;
            double delta_y = 0.0;
            double xmin = 0.0;
            double ymin = 0.0;
            GetApertureRange(ref xmin, ref xrange, ref delta_x, ref ymin, ref yrange, ref delta_y);

            double x = xmin;
            double y = ymin;

            int i = 0; int j = 0; int rayscreated = 0;
            for (i = 0; ((i < raysXCount) && ((rayscreated < nrays) && ((rayscreated - start) < n))); i++)
            {
                y = ymin;
                for (j = 0; ((j < raysYCount) && ((rayscreated < nrays) && ((rayscreated - start) < n))); j++)
                {
                    if (aperture.IsInside(x, y))
                    {
                        if (rayscreated >= start)
                        {
                            outputRays.Add(GetRayAt(x, y, rayscreated == 0));
                        }
                        rayscreated++;
                    }
                    y += delta_y;
                }
                x += delta_x;
            }
            return outputRays.Count;
        }
    }
}
