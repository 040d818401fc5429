using System;
using System.Threading;

namespace ralneDex.SolarField
{
    /// <summary>
    /// The trace of a sun ray model on several threads, for a duration or a number of rays, which can
    /// be stopped at any time.
    /// </summary>
    public abstract class RayRun
    {
        /// <summary>The threads to trace on, leaving two processors to other applications.</summary>
        public int Threads = Math.Max(1, Environment.ProcessorCount - 2);

        /// <summary>
        /// The next unit to trace. It carries over between runs, so a later run continues where the
        /// last one stopped.
        /// </summary>
        long _next;

        /// <summary>Whether there is anything to trace.</summary>
        public abstract bool CanTrace { get; }

        /// <summary>Total rays traced so far this run.</summary>
        public abstract long Rays { get; }

        protected abstract long UnitsPerPass { get; }
        protected abstract long RaysPerPass { get; }

        /// <summary>A worker for one thread.</summary>
        protected abstract Worker NewWorker();

        /// <summary>Has at least one full pass been done?</summary>
        public bool Complete { get { return Rays >= RaysPerPass; } }

        /// <summary>
        /// Trace until the duration is up, after at least one full pass, or until the rays are sent. Blocks.
        /// </summary>
        public void Run(double seconds, long rays, CancellationToken cancel = default(CancellationToken))
        {
            if (seconds <= 0 && rays <= 0) throw new ArgumentException("Run needs a duration or a number of rays.");
            if (!CanTrace) return;

            long start = _next;
            // A duration never stops a run before one full pass of units from its start.
            long minimum = start + UnitsPerPass;
            // The rays are converted to whole units, rounded up and at least one: 20 million rays
            // with 10 million rays and 1000 units per pass give 2000 units.
            long last = rays > 0 ? start + Math.Max(1, (long)Math.Ceiling((double)rays / RaysPerPass * UnitsPerPass)) : long.MaxValue;
            System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
            Exception failure = null;

            Thread[] threads = new Thread[Math.Max(1, Threads)];
            for (int i = 0; i < threads.Length; i++)
            {
                threads[i] = new Thread(() =>
                {
                    try
                    {
                        Worker worker = NewWorker();
                        // A failure on one thread stops the others at their next unit.
                        while (!cancel.IsCancellationRequested && failure == null)
                        {
                            // Each unit is claimed by exactly one thread.
                            long unit = Interlocked.Increment(ref _next) - 1;
                            if (unit >= last || (unit >= minimum && seconds > 0 && watch.Elapsed.TotalSeconds >= seconds))
                            {
                                // Each thread that stops hands back its unclaimed unit, so _next
                                // ends at the units actually traced.
                                Interlocked.Decrement(ref _next); // Rays stops at what has been traced
                                break;
                            }
                            worker.Trace(unit);
                        }
                        // Flushed on every exit from the loop, a stop included.
                        worker.Flush();
                    }
                    catch (Exception ex) { failure = ex; }
                })
                { IsBackground = true, Priority = ThreadPriority.BelowNormal, Name = "FX64 LambdaSpect sun rays" };
                threads[i].Start();
            }
            foreach (Thread thread in threads) thread.Join();

            // The first recorded failure is rethrown only after all threads have ended, as the
            // inner exception.
            if (failure != null) throw new InvalidOperationException(failure.Message, failure);
        }

        /// <summary>One ray from the sun, within its finite disc.</summary>
        internal static Vec3 SunRay(Vec3 sun, Vec3 right, Vec3 up, ref Random64 random)
        {
            // 0.00465 rad is the angular radius of the sun. The square root spreads the rays
            // evenly over the disc's area rather than bunching them at its centre.
            double disc = 0.00465 * Math.Sqrt(random.Next());
            double angle = 2 * Math.PI * random.Next();
            // A small angle offset in the plane across the sun direction; right and up must be
            // unit vectors at right angles to it.
            return (sun + right * (disc * Math.Cos(angle)) + up * (disc * Math.Sin(angle))).Unit();
        }

        protected static void Perpendicular(Vec3 direction, out Vec3 first, out Vec3 second)
        {
            // The helper axis is kept away from the direction so that their cross product never
            // nears zero.
            Vec3 axis = Math.Abs(direction.Z) < 0.9 ? new Vec3(0, 0, 1) : new Vec3(1, 0, 0);
            first = axis.Cross(direction).Unit();
            second = direction.Cross(first);
        }

        /// <summary>The tracing of one thread, which shares nothing with the others.</summary>
        protected abstract class Worker
        {
            internal abstract void Trace(long unit);
            internal virtual void Flush() { }
        }

        /// <summary>A generator for each thread, so the threads share none between them.</summary>
        internal struct Random64
        {
            ulong _state;

            /// <summary>
            /// The multiplier is odd, so distinct seeds give distinct states.
            /// </summary>
            internal Random64(ulong seed) { _state = (seed + 1) * 15111065706836454659UL; }

            internal double Next()
            {
                ulong state, value;
                // The SplitMix64 step and mix.
                _state = state = _state + 0x9E3779B97F4A7C15;
                ulong mixed = (state ^ (state >> 30)) * 0xBF58476D1CE4E5B9;
                value = (mixed ^ (mixed >> 27)) * 0x94D049BB133111EB;
                // The top 53 bits times 2^-53 give a value in [0, 1), never 1.
                return ((value ^ (value >> 31)) >> 11) * (1 / 9007199254740992.0);
            }
        }
    }
}
