/*
 * Records a ray's path as four parallel lists with one entry per hit: the object index, a
 * direction, a position and a tau value. SetHistory appends to all four together, so one index
 * refers to the same hit in every list. Reset swaps in empty lists, and the getters read entries
 * by index or return the live lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RTMath;
using RTOptics;

namespace RayTracerData
{
    public class RayHistory
    {
        List<RTMath.Vector> directions;
        List<RTMath.Vector> positions;
        List<int> hittedObjects;
        List<double> taus;

        public RayHistory()
        {
            this.directions = new List<Vector>();
            this.hittedObjects = new List<int>();
            this.positions = new List<Vector>();
            this.taus = new List<double>();
        }
        
        /// <summary>
        /// New lists are created rather than cleared, so lists handed out earlier by the
        /// Get...History methods keep their old entries.
        /// </summary>
        public void Reset()
        {
            this.directions = new List<Vector>();
            this.hittedObjects = new List<int>();
            this.positions = new List<Vector>();
            this.taus = new List<double>();
        }

        public void SetHistory(int objectIdx, Vector direction, Vector position, double tau)
        {
            this.hittedObjects.Add(objectIdx);
            this.directions.Add(direction);
            this.positions.Add(position);
            this.taus.Add(tau);
        }

        public int GetHistoryLength()
        {
            return this.hittedObjects.Count;
        }


        /// <summary>
        /// Only objectIdx, direction and position are written, and status keeps its passed-in
        /// value. An index at or past the count returns early and leaves every ref unchanged.
        /// </summary>
        public void GetCompleteHistory(int entryIdx, ref int objectIdx, ref RayStatus status, ref Vector direction, ref Vector position)
        {
            if (entryIdx >= this.directions.Count)
                return;
            objectIdx = this.hittedObjects[entryIdx];
            direction = this.directions[entryIdx];
            position = this.positions[entryIdx];
        }

        /// <summary>
        /// Returns the stored list itself, so a caller's edits change this history until the next
        /// Reset.
        /// </summary>
        public List<int> GetObjectHistory()
        {
            return this.hittedObjects;
        }

        public List<Vector> GetDirectionHistory()
        {
            return this.directions;
        }

        public List<Vector> GetPositionHistory()
        {
            return this.positions;
        }

        public int GetObjectHistoryEntry(int entryIdx)
        {
            return this.hittedObjects[entryIdx];
        }

        public Vector GetDirectionHistoryEntry(int entryIdx)
        {
            return this.directions[entryIdx];
        }

        public Vector GetPositionHistoryEntry(int entryIdx)
        {
            return this.positions[entryIdx];
        }

        /// <summary>
        /// On an empty history the index is -1, and the list access throws.
        /// </summary>
        public int GetLastObjectIdx()
        {
            return this.hittedObjects[this.hittedObjects.Count - 1];
        }
    }
}
