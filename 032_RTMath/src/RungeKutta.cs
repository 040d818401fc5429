namespace RTMath
{
    /// <summary>
    /// Runge-Kutta 4th order solver.
    /// </summary>
    /// <remarks>Designed for easy geometric tracing implementation, pushing the rays stepwise.</remarks>
    public class RungeKutta
    {
        private RungeKuttaStatus status;

        private Vector t;
        private Vector tdelta;
        private Vector tdeltaBase;
        private int nsteps;

        private Vector k1;
        private Vector k2;
        private Vector k3;
        private Vector k4;

        private Vector y;

        private int istep;
        private int isub;

        /// <summary>
        /// Initialiser.
        /// </summary>
        /// <param name="t_start">Start value.</param>
        /// <param name="t_end">End value.</param>
        /// <param name="n_steps">Number of steps.</param>
        /// <param name="y_start">Start value.</param>
        public RungeKutta(Vector t_start, Vector t_end, int n_steps, Vector y_start)
        {
            this.nsteps = n_steps;
            this.istep = 0;
            this.isub = 0;
            // tdelta is the per-step increment, e.g. t from 0 to 1 in 4 steps gives 0.25.
            this.tdelta = new Vector((t_end - t_start) / n_steps);
            this.tdeltaBase = new Vector(this.tdelta);

            this.k1 = new Vector();
            this.k2 = new Vector();
            this.k3 = new Vector();
            this.k4 = new Vector();

            this.y = new Vector(y_start);
            this.t = new Vector(t_start);
        }

        /// <summary>
        /// Perform an integration step.
        /// </summary>
        /// <param name="dy">Derivative evaluated at the previously returned point.</param>
        /// <param name="tout">(out) Next evaluation point of t.</param>
        /// <param name="yout">(out) Next evaluation point of y.</param>
        /// <param name="delta_rk">Scaling factor applied to the step size.</param>
        /// <returns>Current status.</returns>
        public RungeKuttaStatus Step(Vector dy, ref Vector tout, ref Vector yout, double delta_rk = 1.0)
        {
            status = RungeKuttaStatus.START;
            // The scale is applied to the nominal step size at the start of each step, so all
            // substeps of one step use the same size.
            if (this.isub == 0)
            {
                this.tdelta = this.tdeltaBase * delta_rk;
            }

            // The first call returns the start point so the caller can evaluate the derivative
            // there; isub is set to -1 so the increment below makes it 0.
            if (this.istep == 0)
            {
                tout = new Vector(this.t);
                yout = new Vector(this.y);
                this.istep += 1;
                status = RungeKuttaStatus.STEP;
                this.isub = -1;
            }
            else
            {
                // isub 0..2 store k1..k3 and return the next trial point; each dy must be the
                // derivative at the point returned by the previous call.
                if (this.isub == 0)
                {
                    this.k1 = new Vector(dy);
                    tout = new Vector(this.t + 0.5 * tdelta);
                    yout = new Vector(this.y + 0.5 * tdelta * this.k1);
                    status = RungeKuttaStatus.SUBSTEP;
                }

                else
                {
                    if (this.isub == 1)
                    {
                        this.k2 = new Vector(dy);
                        tout = new Vector(this.t + 0.5 * tdelta);
                        yout = new Vector(this.y + 0.5 * tdelta * this.k2);
                        status = RungeKuttaStatus.SUBSTEP;
                    }
                    else
                    {
                        if (this.isub == 2)
                        {
                            this.k3 = new Vector(dy);
                            tout = new Vector(this.t + tdelta);
                            yout = new Vector(this.y + tdelta * this.k3);
                            status = RungeKuttaStatus.SUBSTEP;
                        }
                        else
                        {
                            if (this.isub == 3)
                            {
                                Vector current_t = new Vector(this.t);
                                Vector current_y = new Vector(this.y);
                                this.k4 = new Vector(dy);
                                this.t = new Vector(current_t + tdelta);
                                tout = new Vector(this.t);
                                // The classic fourth-order weighted sum (k1+2k2+2k3+k4)/6, built
                                // from the stored step start, not from the substep points.
                                this.y = new Vector(current_y + tdelta / 6.0 * (this.k1 + 2.0 * this.k2 + 2.0 * this.k3 + this.k4));
                                yout = new Vector(this.y);
                                this.istep += 1;
                                // DONE is returned after nsteps full steps, because istep starts
                                // at 1 once the first point is returned.
                                if (this.istep > this.nsteps)
                                {
                                    status = RungeKuttaStatus.DONE;
                                }
                                else
                                {
                                    status = RungeKuttaStatus.STEP;
                                }
                            }
                        }
                    }
                }
            }

            // The substep counter wraps 0..3, so four calls after the first make one full step.
            isub = (isub + 1) % 4;

            return this.status;
        }

        /// <summary>
        /// Get the current integration step number.
        /// </summary>
        public int Istep
        {
            get { return this.istep; }
        }

        /// <summary>
        /// Get the step status.
        /// </summary>
        public RungeKuttaStatus Status
        {
            get { return status; }
        }
    }
}
