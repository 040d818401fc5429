/*
 * Accumulates elapsed time, call counts, exception counts and memory changes for one named
 * operation across repeated runs. Each Start stamps the wall-clock time, bumps the count and
 * samples the physical memory in use on the whole machine. Stop adds the time and memory change
 * since the last Start to running totals, so calls must pair as Start then Stop.
 */
using System;
using Microsoft.VisualBasic.Devices;

namespace ralneDex.Classes
{
    public class FX64_Func
    {
        private string name = "";
        private long bytesStart = 0;
        private int count = 0;
        private long durationTicks = 0;
        private int exceptionCount = 0;
        private DateTime startTime = DateTime.MinValue;
        /// <summary>
        /// Sum of used-memory changes over all Start/Stop pairs; it can go negative if memory was
        /// freed in between.
        /// </summary>
        private long bytesUsed = 0;
        private ComputerInfo info = null;  

        public FX64_Func(string name)
        {
            info = new ComputerInfo();
            this.name = name;
        }

        /// <summary>
        /// Clears every total but keeps the name.
        /// </summary>
        public void reset()
        {
            bytesStart = 0;
            count = 0;
            durationTicks = 0;
            exceptionCount = 0;
            startTime = DateTime.MinValue;
            bytesUsed = 0;
        }

        public void Start()
        {
            startTime = DateTime.Now;
            count++;
            bytesStart = Convert.ToInt64(info.TotalPhysicalMemory - info.AvailablePhysicalMemory);
        }

        public void LogException()
        { 
            exceptionCount++;
        }

        public void Stop()
        {
            durationTicks += DateTime.Now.Ticks - startTime.Ticks;
            bytesUsed += Convert.ToInt64(info.TotalPhysicalMemory - info.AvailablePhysicalMemory) - bytesStart;
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public TimeSpan Duration
        {
            get { return TimeSpan.FromTicks(durationTicks); }
        }

        public double MBytesUsed
        {
            // Divides by 1024 twice, so 3,145,728 bytes reads as 3.0.
            get { return bytesUsed / 1024.0 / 1024.0; }
        }

        public TimeSpan AverageTime
        {
            get
            {
                // Avoids division by zero before any run; e.g. 1,000 ticks over 3 calls is 333.33,
                // rounded by Convert.ToInt64 to 333.
                if (durationTicks > 0 && count > 0)
                {
                    return TimeSpan.FromTicks(Convert.ToInt64(durationTicks / (decimal)count));
                }
                else
                    return TimeSpan.Zero;                
            }
        }

        public int Count
        {
            get { return count; }
            set { count = value; }
        }

        public int ExceptionCount
        {
            get { return exceptionCount; }
            set { exceptionCount = value; }
        }

        public DateTime StartTime
        {
            get { return startTime; }
            set { startTime = value; }
        }
    }
}
