using System.Collections.Generic;
using System.Linq;

namespace SysaTra
{
    public partial class frmRayData
    {
        /// <summary>Rays drawn in any case by CreateInventorDebugRays with a ray count limit (the preview's chosen axis rays).</summary>
        public ICollection<long> RequiredRayIds { get; set; }
        /// <summary>Rays the random sample of CreateInventorDebugRays leaves out.</summary>
        public ICollection<long> ExcludedRayIds { get; set; }
        /// <summary>How much of the ray count limit the required rays take.</summary>
        public int RequiredRayCount { get; set; }

        /// <summary>The required rays and a random sample of the others, up to the ray count limit.</summary>
        private string LimitedRaysQuery()
        {
            string excluded = ExcludedRayIds != null && ExcludedRayIds.Count > 0 ? " WHERE rayID NOT IN (" + string.Join(",", ExcludedRayIds) + ")" : "";
            string sample = "rayID in (SELECT DISTINCT rayID FROM TRays" + excluded + " ORDER BY RANDOM() LIMIT " + System.Math.Max(0, raycountLimit - RequiredRayCount) + ")";
            if (RequiredRayIds == null || RequiredRayIds.Count == 0)
                return "SELECT * FROM TRays WHERE " + sample;
            return "SELECT * FROM TRays WHERE rayID IN (" + string.Join(",", RequiredRayIds.Distinct()) + ") OR " + sample;
        }
    }
}
