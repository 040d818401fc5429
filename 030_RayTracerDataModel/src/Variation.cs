/*
 * Adjusts a ray's start parameters until the traced ray reaches a target pixel position, and finds
 * neighbourhoods on a regular pixel grid. VariateRay turns the start values into one of four
 * parametrisations and runs a RungeKutta phase followed by a Newton phase. After each solver step
 * it rebuilds the ray with SetRay, traces it with RayTracer.TraceRay and forms the next step from
 * the matrix built by SetJacobiInv. The start values passed to the solvers and the values SetRay
 * reads back are the two directions of one mapping, so each case must stay consistent between
 * them. Identify4NeighboringPixels and FillStack8 index a grid of nx by ny pixels.
 */
using System;
using System.Collections.Generic;

namespace RayTracerDataModel
{
    class Variation
    {
        /// <summary>
        /// Builds a new ray that keeps the given ray's flux and wavelength, reading startDirPos
        /// according to parametrisation.
        /// </summary>
        public static Ray SetRay(Ray ray, Vector startDirPos, Parametrisation parametrisation)
        {
            // Startdirection in richtige Startposition umrechnen
            Difvar.reset();
            Difvar dx = new Difvar(0.0), dy = new Difvar(0.0), dz = new Difvar(0.0);

            switch (parametrisation)
            {
                case Parametrisation.Position:
                    // Position case: X and Y of the start position come from startDirPos, while Z
                    // and the direction come from the given ray.
                    return new Ray(startDirPos.X, startDirPos.Y, ray.Startposition.Z, ray.Startdirection.X, ray.Startdirection.Y, ray.Startdirection.Z, ray.Startflux, ray.Wavelength, true, true);
                case Parametrisation.StereographicCoordinates:
                    // Inverse stereographic map with a factor of 1/4: (s, t) gives (s, t, 1 - q) /
                    // (1 + q) with q = (s^2 + t^2) / 4, which always has length 1. Example: s = t
                    // = 0 gives (0, 0, 1); s = 2, t = 0 gives q = 1 and (1, 0, 0).
                    Difvar s = new Difvar(startDirPos.X, true), t = new Difvar(startDirPos.Y, true), st2 = s * s + t * t;
                    Difvar nn = 1 + 0.25 * st2;
                    dx = s / nn; dy = t / nn; dz = (1 - 0.25 * st2) / nn;

                    return new Ray(ray.Startposition.X, ray.Startposition.Y, ray.Startposition.Z, dx, dy, dz, ray.Startflux, ray.Wavelength, true);
                case Parametrisation.PolarCoordinates:
                    // X is the polar angle from +z and Y the azimuth, so the direction is (cos phi
                    // sin theta, sin phi sin theta, cos theta).
                    Difvar theta = new Difvar(startDirPos.X, true), phi = new Difvar(startDirPos.Y, true);
                    Difvar costheta = Difvar.Cos(theta), sintheta = Difvar.Sin(theta), cosphi = Difvar.Cos(phi),
                        sinphi = Difvar.Sin(phi);

                    dx = cosphi * sintheta; dy = sinphi * sintheta; dz = costheta;
                    return new Ray(ray.Startposition.X, ray.Startposition.Y, ray.Startposition.Z, dx, dy, dz, ray.Startflux, ray.Wavelength, true);

                case Parametrisation.DirectionCosines:
                default:
                    // Only X and Y are free: Z is overwritten with the root that makes the vector
                    // unit length and keeps the sign of the given Z, where zero counts as
                    // positive. If X^2 + Y^2 exceeds 1, Math.Sqrt returns NaN.
                    if (startDirPos.Z < 0)
                        startDirPos.Z = -Math.Sqrt(1 - (startDirPos.X * startDirPos.X + startDirPos.Y * startDirPos.Y));
                    else
                        startDirPos.Z = Math.Sqrt(1 - (startDirPos.X * startDirPos.X + startDirPos.Y * startDirPos.Y));
                    return new Ray((DifVector)ray.Startposition, startDirPos, ray.Startflux, ray.Wavelength, true, true, false);
            }
        }

        /// <summary>
        /// Creates the RungeKutta solver from the traced ray's current position, the target
        /// position, the step count and the start values in the chosen parametrisation, which are
        /// the same values StartParameters returns.
        /// </summary>
        public static RungeKutta SetRungeKutta(Ray ray, Vector position, int rungekutta_steps, Parametrisation parametrisation)
        {
            double x, y, theta, phi;

            switch (parametrisation)
            {
                case Parametrisation.Position:
                    return new RungeKutta((Vector)ray.Position, position, rungekutta_steps, ray.Startposition);
                    
                case Parametrisation.StereographicCoordinates:
                    // Inverse of the stereographic map in SetRay: x = 2 dx / (1 + dz); a direction
                    // with dz = -1 divides by zero.
                    x = 2 * ray.Startdirection.X / (1 + ray.Startdirection.Z);
                    y = 2 * ray.Startdirection.Y / (1 + ray.Startdirection.Z);
                    return new RungeKutta((Vector)ray.Position, position, rungekutta_steps, new Vector(x, y, 1.0, 0));
                case Parametrisation.PolarCoordinates:
                    // Inverse of the polar case in SetRay; Math.Acos returns NaN when Z lies
                    // outside [-1, 1].
                    theta = Math.Acos(ray.Startdirection.Z);
                    phi = Math.Atan2(ray.Startdirection.Y, ray.Startdirection.X);
                    return new RungeKutta((Vector)ray.Position, position, rungekutta_steps, new Vector(theta, phi, 1.0, 0));
                case Parametrisation.DirectionCosines:
                default:
                    return new RungeKutta((Vector)ray.Position, position, rungekutta_steps, ray.Startdirection);
            }
        }

        /// <summary>
        /// Step for the RungeKutta phase: JacobiInv applied to the offset from position_start to
        /// position_end, divided by ray.Position.Jacobian_XY. A zero Jacobian_XY yields the zero
        /// vector, which ends the loop in VariateRay.
        /// </summary>
        public static Vector CalculateRungeKutta(Ray ray, Matrix JacobiInv, Vector position_end, Vector position_start)
        {
            Vector XEM = new Vector(0.0, 0, 0, 0);
            if (ray.Position.Jacobian_XY != 0)
            {
                XEM = 1 / ray.Position.Jacobian_XY * JacobiInv * (position_end - position_start);
            }
            return XEM;
        }

        public static Newton SetNewton(Ray ray, Vector position, int newton_steps, Parametrisation parametrisation)
        {
            double x, y, theta, phi;

            switch (parametrisation)
            {
                case Parametrisation.Position:
                    return new Newton((Vector)ray.Position, position, newton_steps, ray.Startposition);

                case Parametrisation.StereographicCoordinates:
                    x = 2 * ray.Startdirection.X / (1 + ray.Startdirection.Z);
                    y = 2 * ray.Startdirection.Y / (1 + ray.Startdirection.Z);
                    return new Newton((Vector)ray.Position, position, newton_steps, new Vector(x, y, 1.0, 0));
                case Parametrisation.PolarCoordinates:
                    theta = Math.Acos(ray.Startdirection.Z);
                    phi = Math.Atan2(ray.Startdirection.Y, ray.Startdirection.X);
                    return new Newton((Vector)ray.Position, position, newton_steps, new Vector(theta, phi, 1.0, 0));
                case Parametrisation.DirectionCosines:
                default:
                    return new Newton((Vector)ray.Position, position, newton_steps, ray.Startdirection);
            }
        }

        /// <summary>
        /// Newton counterpart of CalculateRungeKutta, applying the same matrix to newton.Tdelta; a
        /// zero Jacobian_XY again yields the zero vector.
        /// </summary>
        public static Vector CalculateNewton(Ray ray, Matrix JacobiInv, Newton newton)
        {
            Vector diff = new Vector(0.0, 0, 0, 0);

            if (ray.Position.Jacobian_XY != 0)
            {
                diff = 1 / ray.Position.Jacobian_XY * JacobiInv * newton.Tdelta;
            }

            return diff;
        }

        /// <summary>
        /// With Xk = X.Dv[k] and Yk = Y.Dv[k] of the traced position, fills the adjugate [[Y1,
        /// -X1], [-Y0, X0]] of [[X0, X1], [Y0, Y1]]; dividing it by that matrix's determinant would
        /// give the inverse.
        /// </summary>
        public static Matrix SetJacobiInv(Ray ray)
        {
            Matrix matrix = new Matrix();

            matrix.M[0, 0] = ray.Position.Y.Dv[1];
            matrix.M[0, 1] = -ray.Position.X.Dv[1];
            matrix.M[1, 0] = -ray.Position.Y.Dv[0];
            matrix.M[1, 1] = ray.Position.X.Dv[0];

            return matrix;
        }

        /// <summary>
        /// Start values of the ray in the given parametrisation, as SetRay reads them back.
        /// </summary>
        private static Vector StartParameters(Ray ray, Parametrisation parametrisation)
        {
            switch (parametrisation)
            {
                case Parametrisation.Position:
                    return new Vector(ray.Startposition.X, ray.Startposition.Y, ray.Startposition.Z, 0);
                case Parametrisation.StereographicCoordinates:
                    return new Vector(2 * ray.Startdirection.X / (1 + ray.Startdirection.Z), 2 * ray.Startdirection.Y / (1 + ray.Startdirection.Z), 1.0, 0);
                case Parametrisation.PolarCoordinates:
                    return new Vector(Math.Acos(ray.Startdirection.Z), Math.Atan2(ray.Startdirection.Y, ray.Startdirection.X), 1.0, 0);
                case Parametrisation.DirectionCosines:
                default:
                    return new Vector(ray.Startdirection.X, ray.Startdirection.Y, ray.Startdirection.Z, 0);
            }
        }

        /// <summary>
        /// Iterates the start parameters of ray_org until the traced ray reaches pixel: first a
        /// RungeKutta phase, then a Newton phase starting from where the first one stopped, and ray
        /// receives the last traced ray. Each phase ends when the step is the zero vector or the
        /// solver's Step reports DONE.
        /// </summary>
        public static void VariateRay(RayTracer rt, Ray ray_org, Vector pixel, int rungekutta_steps, int newton_steps, int maxSteps, Parametrisation parametrisation, ref Ray ray)
        {
            Vector change = StartParameters(ray_org, parametrisation), propos = new Vector();
            Vector step;
            Matrix JI;
            int flag = 0;
            ray = ray_org;
            Difvar p;

            RungeKutta RKT = SetRungeKutta(ray, pixel, rungekutta_steps, parametrisation);
            JI = SetJacobiInv(ray);
            // The step uses the original ray's position as its start point; the loop keeps that
            // start fixed while the ray is retraced.
            step = CalculateRungeKutta(ray, JI, pixel, (Vector)ray_org.Position);

            // Step updates change and propos through ref; the ray is then rebuilt from change and
            // traced again, so the next step uses its new derivatives.
            while (step != new Vector(0.0, 0, 0, 0) && RKT.Step(step, ref propos, ref change) != RungeKuttaStatus.DONE)
            {
                Difvar.reset();
                ray = SetRay(ray_org, change, parametrisation);
                p = (Difvar)0.0;
                rt.TraceRay(ref ray, ref flag, ref p, maxSteps);

                JI = SetJacobiInv(ray);
                step = CalculateRungeKutta(ray, JI, pixel, (Vector)ray_org.Position);
            }

            // letzten berechneten Strahl neu aufsetzen
            Difvar.reset();
            // When Step reports DONE the loop exits before tracing the updated change, so the ray
            // is rebuilt here before Newton reads its position; this also runs when the first step
            // is already zero.
            ray = SetRay(ray_org, change, parametrisation);
            p = (Difvar)0.0;
            rt.TraceRay(ref ray, ref flag, ref p, maxSteps);

            // newton
            Newton NT = SetNewton(ray, pixel, newton_steps, parametrisation);
            JI = SetJacobiInv(ray);
            step = CalculateNewton(ray, JI, NT);

            while (step != new Vector(0.0, 0, 0, 0) && NT.Step(step, ref propos, ref change) != NewtonStatus.DONE)
            {
                Difvar.reset();
                ray = SetRay(ray_org, change, parametrisation);
                p = (Difvar)0.0;
                rt.TraceRay(ref ray, ref flag, ref p, maxSteps);
                JI = SetJacobiInv(ray);
                step = CalculateNewton(ray, JI, NT);
            }
            // letzten berechneten Strahl neu aufsetzen
            Difvar.reset();
            // Same final retrace as after the RungeKutta phase, so the returned ray matches the
            // final change.
            ray = SetRay(ray_org, change, parametrisation);
            p = (Difvar)0.0;
            rt.TraceRay(ref ray, ref flag, ref p, maxSteps);
        }

        /// <summary>
        /// Finds the grid point nearest to pos on an nx by ny grid that starts at (x, y) with
        /// spacings dx and dy at height z, then writes four cell corners: (i[0], j[0]) is the
        /// nearest point, (i[1], j[1]) its neighbour in x, (i[2], j[2]) its neighbour in y and
        /// (i[3], j[3]) the diagonal one. i and j need length 4.
        /// </summary>
        public static void Identify4NeighboringPixels(Vector pos, int nx, int ny, double x, double y, double dx, double dy, double z, ref int[] i, ref int[] j)
        {
            // i- und j-Wert des dem Koordinaten pos am nähsten liegenden Pixels identifizieren
            double dist = double.PositiveInfinity, tempx = 0, tempy = 0;
            int distx = 0, disty = 0;
            // Searches every grid point; the strict < keeps the first point found when distances
            // tie.
            for (int l = 0; l < nx; l++)
            {
                for (int k = 0; k < ny; k++)
                {
                    double temp = Vector.Distance(pos, new Vector(VectorType.POINT, x + l * dx, y + k * dy, z));
                    if (temp < dist)
                    {
                        dist = temp;
                        tempx = x + l * dx;
                        tempy = y + k * dy;
                        distx = l;
                        disty = k;
                    }
                }
            }
            i[0] = distx; j[0] = disty;

            // On the first or last column the neighbour is forced inward; elsewhere distx - 1 is
            // used when pos.X is below the nearest point's x, otherwise distx + 1. Example: x = 0,
            // dx = 1, nx = 5, pos.X = 2.3 gives distx = 2 and i = [2, 3, 2, 3].
            if (distx == 0)
            {
                i[1] = distx + 1; i[2] = distx; i[3] = distx + 1;
            }
            else if (distx == nx - 1)
            {
                i[1] = distx - 1; i[2] = distx; i[3] = distx - 1;
            }
            else
            {
                if (pos.X < tempx)
                {
                    i[1] = distx - 1; i[2] = distx; i[3] = distx - 1;
                }
                else
                {
                    i[1] = distx + 1; i[2] = distx; i[3] = distx + 1;
                }
            }

            // The same choice for the y index, with the neighbour stored in j[2] and j[3].
            if (disty == 0)
            {
                j[1] = disty; j[2] = disty + 1; j[3] = disty + 1;
            }
            else if (disty == ny - 1)
            {
                j[1] = disty; j[2] = disty - 1; j[3] = disty - 1;
            }
            else
            {
                if (pos.Y < tempy)
                {
                    j[1] = disty; j[2] = disty - 1; j[3] = disty - 1;
                }
                else
                {
                    j[1] = disty; j[2] = disty + 1; j[3] = disty + 1;
                }
            }
        }

        /// <summary>
        /// Appends to indices each of the up to eight neighbours of (i, j) that lies inside the nx
        /// by ny grid and is not yet flagged, in the order of the comments below, and flags it at j
        /// + i * ny. indexAdded therefore needs nx * ny entries, and when it is shared across calls
        /// no cell is added twice; (i, j) itself is not flagged here.
        /// </summary>
        public static void FillStack8(int i, int j, int nx, int ny, ref System.Collections.Generic.List<Tuple<int, int>> indices, ref bool[] indexAdded)
        {
            int i_temp = i, j_temp = j;
            // links
            i_temp = i - 1;
            if (i_temp >= 0 && i_temp < nx && j_temp >= 0 && j_temp < ny && indexAdded[j_temp + i_temp * ny] == false)
            {
                indices.Add(Tuple.Create(i_temp, j_temp));
                indexAdded[j_temp + i_temp * ny] = true;
            }
            // rechts
            i_temp = i + 1;
            if (i_temp >= 0 && i_temp < nx && j_temp >= 0 && j_temp < ny && indexAdded[j_temp + i_temp * ny] == false)
            {
                indices.Add(Tuple.Create(i_temp, j_temp));
                indexAdded[j_temp + i_temp * ny] = true;
            }

            // oben
            i_temp = i; j_temp = j - 1;
            if (i_temp >= 0 && i_temp < nx && j_temp >= 0 && j_temp < ny && indexAdded[j_temp + i_temp * ny] == false)
            {
                indices.Add(Tuple.Create(i_temp, j_temp));
                indexAdded[j_temp + i_temp * ny] = true;
            }
            // unten
            j_temp = j + 1;
            if (i_temp >= 0 && i_temp < nx && j_temp >= 0 && j_temp < ny && indexAdded[j_temp + i_temp * ny] == false)
            {
                indices.Add(Tuple.Create(i_temp, j_temp));
                indexAdded[j_temp + i_temp * ny] = true;
            }

            // links oben
            j_temp = j - 1; i_temp = i - 1;
            if (i_temp >= 0 && i_temp < nx && j_temp >= 0 && j_temp < ny && indexAdded[j_temp + i_temp * ny] == false)
            {
                indices.Add(Tuple.Create(i_temp, j_temp));
                indexAdded[j_temp + i_temp * ny] = true;
            }
            // rechts oben
            i_temp = i + 1;
            if (i_temp >= 0 && i_temp < nx && j_temp >= 0 && j_temp < ny && indexAdded[j_temp + i_temp * ny] == false)
            {
                indices.Add(Tuple.Create(i_temp, j_temp));
                indexAdded[j_temp + i_temp * ny] = true;
            }
            // links unten
            j_temp = j + 1; i_temp = i - 1;
            if (i_temp >= 0 && i_temp < nx && j_temp >= 0 && j_temp < ny && indexAdded[j_temp + i_temp * ny] == false)
            {
                indices.Add(Tuple.Create(i_temp, j_temp));
                indexAdded[j_temp + i_temp * ny] = true;
            }
            // rechts unten
            i_temp = i + 1;
            if (i_temp >= 0 && i_temp < nx && j_temp >= 0 && j_temp < ny && indexAdded[j_temp + i_temp * ny] == false)
            {
                indices.Add(Tuple.Create(i_temp, j_temp));
                indexAdded[j_temp + i_temp * ny] = true;
            }
        }
    }
}
