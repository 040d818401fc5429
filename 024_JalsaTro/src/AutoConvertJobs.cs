/*
 * Keeps an in-memory list of jobs and finds one by its exact JobName, returning the first match or
 * null.
 */
using System;
using System.Collections.Generic;
using Inventor;
using System.Windows.Forms;
using RalmeNo;

namespace JalsaTro
{
    public class AutoConvertJobs
    {
        private List<Job> _AutoConvertJobs = new List<Job>();
        public AutoConvertJobs()
        {
            
        }
        public Job isJobInList(string compareJobName)
        {
            foreach (Job j in _AutoConvertJobs)
            {
                // The comparison is ordinal and case-sensitive, and a stored job whose JobName is
                // null throws here.
                if (j.JobName.Equals(compareJobName))
                {
                    return j;
                }
            }
            return null;
        }
        public void add(Job newJob)
        {
            // Duplicates are not checked, so isJobInList returns the earliest job added under a
            // name.
            _AutoConvertJobs.Add(newJob);
        }
    
    }
}
