/*
 * Records, for each ray index, an ordered list of snapshots built from a Ray together with a
 * parameter. History creates one HistoryRay per index up front and routes each status to it by
 * index.
 */
using System.Collections.Generic;

namespace RayTracerDataModel
{
    public class HistoryEntity // multiple entities in each ray
    {
        Ray ModifiedRay;
        double RayParameter;

        /// <summary>
        /// The stored snapshot is a new Ray constructed from the argument, not the argument itself.
        /// </summary>
        public HistoryEntity(Ray modifiedRay, double rayParameter = -1)
        {
            this.ModifiedRay = new Ray(modifiedRay);
            this.RayParameter = rayParameter;
        }
    }

    public class HistoryRay
    {
        // rays
        int rayId;
        List<HistoryEntity> entities;


        public HistoryRay(int _rayId)
        {
            rayId = _rayId;
            entities = new List<HistoryEntity>();
        }

        public void AddRayStatus(Ray modifiedRay, double rayParameter = -1)
        {
            entities.Add(new HistoryEntity(modifiedRay, rayParameter)); 
        }

    }

    public class History
    {
        HistoryRay[] rays;

        public History(int nRays)
        {
            rays = new HistoryRay[nRays];
            for (int i = 0; i < nRays; i++)
                rays[i] = new HistoryRay(i);
        }
        
        /// <summary>
        /// rayId must lie in 0..nRays-1, or the array access throws IndexOutOfRangeException.
        /// </summary>
        public void AddRayStatus(int rayId, Ray modifiedRay, double rayParameter = -1)
        {
            rays[rayId].AddRayStatus(modifiedRay, rayParameter);
        }

    }
}
