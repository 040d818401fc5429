namespace RayTracerData
{
    /// <summary>
    /// Values mix implicit and explicit numbers. RAY_IGNORE is 0 and RAY_NEW is 1. Adding a member
    /// before them shifts every implicit value after it.
    /// </summary>
    public enum RayStatus
    {
        // always definately ignore
        RAY_IGNORE,
        // all dots missing the picture are "new"
        RAY_NEW,

        /// <summary>
        /// Implicitly 2, and RAY_REFLECTION is 3. RAY_TIR is set to 4 so it follows them without a
        /// clash.
        /// </summary>
        RAY_TRANSMISSION,
        RAY_REFLECTION,
        /// <summary>
        /// Explicit values are negative for absorption, miss and error states. They are positive
        /// for RAY_RESURRECTED and RAY_TOUCHED.
        /// </summary>
        RAY_ABSORPTION = -3,
        // cannot leave std imaginary medium, new == final
        RAY_TIR = 4,
        RAY_TIR_ABSORPTION = -2,
        RAY_WRONG_SIDE = -4,
	    
	    //inside cannot reach element => is missed => must miss!!! (at least for parallel ray)
        RAY_MISSED = -10,

        RAY_LOOPED = -13,

        RAY_ERROR = -30,
        // swap face index, KILLED and RESURRECTED? transmission through !?!
        RAY_WRONG_IFACE = -31,

        // ray's detected intensity extinguished (absorbed within prescribed thickness... )
        RAY_KILLED = -20,

        // points of new ray's branch are "parent_dead"
        // with parent_dead new_ray is hereby - any birth causes double dying => no subsequent child dies
        RAY_PARENT_DEAD = -21,

        // if many reflections or refractions, generation count =!= tree size => kid (and all subsequent kids) dead => parent points "over_generation"
        RAY_OVER_GENERATION = -22,

        // points of old ray's branch are "resurrected"
        RAY_RESURRECTED = 20,
        // the points we left behind
        RAY_TOUCHED = 30,
        // set through Alive
        RAY_CONTINUE = 40,
        RAY_TERMINATED = -40,
        RAY_ALIVE = RAY_CONTINUE,
        RAY_DEAD = RAY_TERMINATED
    }
}
