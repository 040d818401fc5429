using System;

namespace RayTracerData
{
	/// <summary>
	/// Abstract path segment, encompassing only a single curve (or finite path), but
	/// not restricted by specific type. The currently known ones include
	/// <para>
	/// <see cref="LineSegment"/>
	/// </para>
	/// <para>
	/// <see cref="BezierSegment"/>
	/// </para>
	/// <para>
	/// <see cref="OpenSegment"/>
	/// </para>
	/// </summary>
	public abstract class EdgeSegment
	{
		/// <summary>
		/// Returns the first starting point of the segment
		/// </summary>
		public abstract RTMath.Vector FirstPoint
		{
			get;
		}

		/// <summary>
		/// Returns the ending point of the segment
		/// </summary>
		public abstract RTMath.Vector LastPoint
		{
			get;
		}

		/// <summary>
		/// Returns the type of <see cref="EdgeSegment"/>
		/// </summary>
		public abstract EdgeSegmentType Type
		{
			get;
		}

		/// <summary>
		/// Returns how many intersections can the straight line have at most
		/// </summary>
		public abstract int MaxHits
		{
			get;
		}
		

		/// <summary>
		/// Checks the intersection of the segment relative to the given point
		/// </summary>
		/// <param name="p"></param>
		/// <returns></returns>
		public abstract int CheckIntersection(RTMath.Point p);
		/// <summary>
		/// Point is the 2-d type used for tracing, while the end points are 3-d Vectors.
		/// </summary>
		public abstract bool TraceSegment(RTMath.Point pos, RTMath.Point dir);
	}
}
