/*
 * Walks a parameter vector t from a start to an end value in nsteps equal increments tdelta,
 * updating an estimate y at each step. Each Step call advances t by one increment, counts the
 * step, and returns DONE exactly when the count equals nsteps, STEP otherwise.
 */
namespace RTMath
{
    public class Newton
    {
        NewtonStatus status;
        Vector tstart;
        Vector tend;
        Vector t;
        Vector tdelta;
        int nsteps;
        Vector y;
        int istep;

        public Newton(Vector t_start, Vector t_end, int n_steps, Vector y_start)
        {
            tstart = new Vector(t_start);
            tend = new Vector(t_end);
            nsteps = n_steps;
            t = new Vector(tstart);
            istep = 0;
            tdelta = new Vector((tend - tstart) / n_steps);
            y = new Vector(y_start);
        }

        /// <summary>
        /// The new y is built from the yout passed in, not the stored y. yout is rescaled to unit
        /// length when its squared X, Y length exceeds 1, but the stored y is not rescaled.
        /// </summary>
        public NewtonStatus Step(Vector dy, ref Vector tout, ref Vector yout, double delta_val = 1.0)
        {
            // Store t and yout in temp variables before changing them
            Vector tt = new Vector(t);
            Vector tyout = new Vector(yout);
            t = new Vector(tt + tdelta);
            tout = new Vector(t);

            y = new Vector(tyout + delta_val * dy);
            yout = new Vector(y);

            ++istep;

            if (istep == nsteps)
            { status = NewtonStatus.DONE; }
            else
            { status = NewtonStatus.STEP; }
            double length_yout = (yout.X * yout.X + yout.Y * yout.Y);
            if (length_yout > 1)
            { yout = yout.Unit; }
            return status;
        }
        
        /// <summary>
        /// Unlike the other overload, this one advances the stored y by JacobiInv·tdelta divided by
        /// the scalar Jacobian.
        /// </summary>
        public NewtonStatus Step(Matrix JacobiInv, double Jacobian, ref Vector tout, ref Vector yout)
        {
            t = t + tdelta;
            tout = t;
            // A zero Jacobian leaves y unchanged; the step is counted either way.
            if (Jacobian != 0)
            {
                y = y + 1.0 / Jacobian * JacobiInv * tdelta;
                yout = new Vector(y);
            }
            ++istep;
            if (istep == nsteps)
            { status = NewtonStatus.DONE; }
            else
            { status = NewtonStatus.STEP; }
            return status;
        }

        public int Istep
        {
            get { return istep; }
        }

        public Vector Tdelta
        {
            get { return tdelta; }
        }
    }
}
