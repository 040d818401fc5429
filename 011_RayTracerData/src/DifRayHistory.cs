/*
 * Records a ray's interaction history as four parallel lists: object index, status, direction and
 * position. SetHistory appends to all four together, so one index names one event across them.
 * Getters return single entries or the live lists.
 */
using RTMath;
using System;
using System.Collections.Generic;

namespace RayTracerData
{
	public class DifRayHistory
	{
		private List<Vector> directions;
		private List<Vector> positions;
		private List<int> hittedObjects;
		private List<RayStatus> rayStatus;
		public DifRayHistory()
		{
			this.directions = new List<Vector>();
			this.hittedObjects = new List<int>();
			this.rayStatus = new List<RayStatus>();
			this.positions = new List<Vector>();
		}
		/// <summary>
		/// Replaces the lists rather than clearing them, so lists handed out earlier keep their old
		/// contents.
		/// </summary>
		public void Reset()
		{
			this.directions = new List<Vector>();
			this.hittedObjects = new List<int>();
			this.rayStatus = new List<RayStatus>();
			this.positions = new List<Vector>();
		}
		public void SetHistory(int objectIdx, RayStatus status, Vector direction, Vector position)
		{
			this.hittedObjects.Add(objectIdx);
			this.rayStatus.Add(status);
			this.directions.Add(direction);
			this.positions.Add(position);
		}
		public int GetHistoryLength()
		{
			return this.hittedObjects.Count;
		}
		/// <summary>
		/// An index at or beyond the count returns silently and leaves the ref arguments unchanged;
		/// a negative index throws from the list indexer.
		/// </summary>
		public void GetCompleteHistory(int entryIdx, ref int objectIdx, ref RayStatus status, ref Vector direction, ref Vector position)
		{
			if (entryIdx >= this.directions.Count)
			{
				return;
			}
			objectIdx = this.hittedObjects[entryIdx];
			status = this.rayStatus[entryIdx];
			direction = this.directions[entryIdx];
			position = this.positions[entryIdx];
		}
		/// <summary>
		/// These getters return the internal lists themselves, so callers see and can change later
		/// entries.
		/// </summary>
		public List<int> GetObjectHistory()
		{
			return this.hittedObjects;
		}
		public List<RayStatus> GetStatusHistory()
		{
			return this.rayStatus;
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
		public RayStatus GetStatusHistoryEntry(int entryIdx)
		{
			return this.rayStatus[entryIdx];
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
		/// Throws ArgumentOutOfRangeException when the history is empty.
		/// </summary>
		public int GetLastObjectIdx()
		{
			return this.hittedObjects[this.hittedObjects.Count - 1];
		}
	}
}
