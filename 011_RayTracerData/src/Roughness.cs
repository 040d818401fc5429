/*
 * Forms a base for roughness models that carries an id and a reference count. The first
 * AddReference assigns the id, later calls count up, and RemoveReference counts down and clears
 * the id at zero.
 */
namespace RayTracerData
{
	public abstract class Roughness
	{
		protected int id;
		protected int referencedTimes;
		public RoughnessType roughnessType;
		public int Id
		{
			get
			{
				return this.id;
			}
		}
		/// <summary>
		/// Returns -80 when neither this object nor the caller has an id. Once an id is set, _id is
		/// ignored and only the count rises.
		/// </summary>
		public int AddReference(int _id = -1)
		{
			if (this.id < 0 && _id < 0)
			{
				return -80;
			}
			if (this.id < 0)
			{
				this.id = _id;
				this.referencedTimes = 1;
			}
			else
			{
				this.referencedTimes++;
			}
			return this.id;
		}
		/// <summary>
		/// Decrements only when _id matches and the count is positive. A count of zero resets the
		/// id to -1 even without a decrement, for example after Initialize, which does not touch
		/// the count.
		/// </summary>
		public int RemoveReference(int _id)
		{
			if (this.id == _id && this.referencedTimes > 0)
			{
				this.referencedTimes--;
			}
			if (this.referencedTimes == 0)
			{
				this.id = -1;
			}
			return this.id;
		}
		public void Initialize(int _id)
		{
			this.id = _id;
		}
	}
}
