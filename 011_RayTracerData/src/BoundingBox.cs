using System;
using System.Collections.Generic;
using RTMath;

namespace RayTracerData
{
	public class Box : IEnumerable<Vector>
	{
		Vector minExtents;
		Vector maxExtents;
		bool empty;

		#region Constructors
		public Box ()
		{
			minExtents = new Vector ();
			maxExtents = new Vector ();
			empty = true;
		}
		/// <summary>
		/// When extentsAreCorrect is true, vec1 and vec2 are copied unchecked and must already be
		/// ordered per axis; otherwise the extents are sorted per axis.
		/// </summary>
		public Box (Vector vec1, Vector vec2, bool extentsAreCorrect = false)
		{
			if (extentsAreCorrect) {
				minExtents = new Vector (vec1);
				maxExtents = new Vector (vec2);
			} else {
				minExtents = new Vector (Math.Min(vec1.X, vec2.X), Math.Min(vec1.Y, vec2.Y), Math.Min(vec1.Z, vec2.Z));
				maxExtents = new Vector (Math.Max(vec1.X, vec2.X), Math.Max(vec1.Y, vec2.Y), Math.Max(vec1.Z, vec2.Z));
			}
			empty = false;
		}
		public Box (Box box)
			: this(box.minExtents, box.maxExtents, true)
		{
			empty = box.empty;
		}
		public Box (double x1, double x2, double y1, double y2, double z1, double z2)
			: this (new Vector (Math.Min (x1, x2), Math.Min (y1, y2), Math.Min (z1, z2)), new Vector (Math.Max (x1, x2), Math.Max (y1, y2), Math.Max (z1, z2)), true)
		{
		}
		/// <summary>
		/// Gives a box centered on the origin with half-size |a|, so -2 and 2 give the same box.
		/// </summary>
		public Box (double a)
			: this (new Vector (-Math.Abs (a), -Math.Abs (a), -Math.Abs (a)), new Vector (Math.Abs (a), Math.Abs (a), Math.Abs (a)), true)
		{
		}
		#endregion
		#region Properties and simple modification
		/// <summary>
		/// The setters store the given vector itself and leave the empty flag unchanged.
		/// </summary>
		public Vector MinExtents { get { return minExtents; } set { minExtents = value; } }
		public Vector MaxExtents { get { return maxExtents; } set { maxExtents = value; } }
		public bool IsEmpty { get { return empty; } }
		public void Set (Box box)
		{
			minExtents = new Vector (box.minExtents);
			maxExtents = new Vector (box.maxExtents);
			empty = box.empty;
		}
		/// <summary>
		/// The arguments may come in either order and the box is marked non-empty even if the other
		/// axes were never set.
		/// </summary>
		public void SetX (double min, double max)
		{
			minExtents.X = Math.Min (min, max);
			maxExtents.X = Math.Max (min, max);

			empty = false;
		}
		public void SetY (double min, double max)
		{
			minExtents.Y = Math.Min (min, max);
			maxExtents.Y = Math.Max (min, max);

			empty = false;
		}
		public void SetZ (double min, double max)
		{
			minExtents.Z = Math.Min (min, max);
			maxExtents.Z = Math.Max (min, max);

			empty = false;
		}
		public void SetS (int i, double min, double max)
		{
			minExtents[i] = Math.Min (min, max);
			maxExtents[i] = Math.Max (min, max);

			empty = false;
		}
		#endregion
		#region Shift, transform
		public void ShiftBy (Vector shiftVector)
		{
			minExtents += shiftVector;
			maxExtents += shiftVector;
		}
		public void ShiftTo (Vector shiftVector)
		{
			Vector oldCenter = Center;
			// Subtracting the old center and adding the target keeps the size, for example min
			// (0,0,0), max (2,2,2) moved to (5,5,5) becomes (4,4,4) to (6,6,6).
			minExtents = minExtents - oldCenter + shiftVector;
			maxExtents = maxExtents - oldCenter + shiftVector;
		}
		public void Transform (Affine by)
		{
			if (!by.Transformed) return;
			// A pure translation keeps the box axis-aligned, so a shift is enough.
			if (!by.Rotated) ShiftBy (by.T);
			else {
				// A rotated box is no longer axis-aligned, so its eight corners are transformed
				// and a new enclosing box is taken from them; the result may be larger than the
				// original.
				Cuboid shiftedBox = new Cuboid (minExtents, maxExtents);
				shiftedBox.Transform (by);
				shiftedBox.FindExtents (ref minExtents, ref maxExtents);
			}
		}
		#endregion
		#region Size changes
		public double LengthX { get { return maxExtents.X - minExtents.X; } }
		public double LengthY { get { return maxExtents.Y - minExtents.Y; } }
		public double LengthZ { get { return maxExtents.Z - minExtents.Z; } }
		public Vector Length { get { return new Vector (LengthX, LengthY, LengthZ); } }
		/// <summary>
		/// Check, whether the given point element by element is inside the limits, if not, enlarges them to include that.
		/// </summary>
		/// <param name="pointToCover">Point, which has to be <c>included</c>.</param>
		/// <remarks><para>Basically, this may be used to generate a minimal bounding box
		/// around the single trajectory in the canvas.</para></remarks>
		public void Resize (Vector pointToCover)
		{
			// The first point covered becomes a zero-size box; after that the box only grows, one
			// axis at a time.
			if (IsEmpty) {
				minExtents = new Vector (pointToCover);
				maxExtents = new Vector (pointToCover);
				empty = false;
			} else {
				if (pointToCover.X < minExtents.X) minExtents.X = pointToCover.X;
				if (pointToCover.X > maxExtents.X) maxExtents.X = pointToCover.X;

				if (pointToCover.Y < minExtents.Y) minExtents.Y = pointToCover.Y;
				if (pointToCover.Y > maxExtents.Y) maxExtents.Y = pointToCover.Y;

				if (pointToCover.Z < minExtents.Z) minExtents.Z = pointToCover.Z;
				if (pointToCover.Z > maxExtents.Z) maxExtents.Z = pointToCover.Z;
			}
		}
		public void Resize (double xToCover, double yToCover, double zToCover)
		{
			Resize (new Vector (xToCover,yToCover,zToCover));
		}
		/// <summary>
		/// Enlarges this box to cover the given one.
		/// </summary>
		/// <param name="boxToCover">Box, which has to be covered.</param>
		/// <remarks><para>Basically, this can be used to generate a minimal
		/// bounding box for set of trajectories using their respective bounding boxes.</para></remarks>
		public void Resize (Box boxToCover)
		{
			if (boxToCover.empty) return;
			// if the present box is empty - just copy the values
			if (empty) Set (boxToCover);
			else {
				if (boxToCover.minExtents.X < minExtents.X) minExtents.X = boxToCover.minExtents.X;
				if (boxToCover.maxExtents.X > maxExtents.X) maxExtents.X = boxToCover.maxExtents.X;

				if (boxToCover.minExtents.Y < minExtents.Y) minExtents.Y = boxToCover.minExtents.Y;
				if (boxToCover.maxExtents.Y > maxExtents.Y) maxExtents.Y = boxToCover.maxExtents.Y;

				if (boxToCover.minExtents.Z < minExtents.Z) minExtents.Z = boxToCover.minExtents.Z;
				if (boxToCover.maxExtents.Z > maxExtents.Z) maxExtents.Z = boxToCover.maxExtents.Z;
			}
		}
		/// <summary>
		/// Resizes the Box by the EPS, to avoid exclusion of trajectories,
		/// intersecting the box, but ending exactly on it due to floating-point precision erros.
		/// </summary>
		public void ResizeByEPS ()
		{
			// Each side moves out by 2e-10, so every length grows by 4e-10, for example 1.0
			// becomes 1.0000000004.
			minExtents.X -= 2e-10;
			minExtents.Y -= 2e-10;
			minExtents.Z -= 2e-10;
			maxExtents.X += 2e-10;
			maxExtents.Y += 2e-10;
			maxExtents.Z += 2e-10;
			empty = false;
		}
		/// <summary>
		/// Rescales the size of the box to the new one, keeping the center in the same place.
		/// </summary>
		/// <param name="newSize">New size.</param>
		public void RescaleTo (Vector newSize)
		{
			Vector center = Center;
			// The new size is the full edge length, not the half-span, so (2,4,6) around center
			// (0,0,0) gives (-1,-2,-3) to (1,2,3).
			minExtents = center - newSize / 2.0;
			maxExtents = center + newSize / 2.0;
		}
		/// <summary>
		/// Resizes the box so that the box edge has the requested length.
		/// </summary>
		/// <param name="dim">Box edge to resize.</param>
		/// <param name="length">New length.</param>
		public void RescaleLengthTo (int dim, double length)
		{
			Vector center = Center;
			minExtents[dim] = center[dim] - length / 2.0;
			maxExtents[dim] = center[dim] + length / 2.0;
		}
		/// <summary>
		/// Rescales box to have a cube as a bounding box.
		/// </summary>
		public void Uniform ()
		{
			// Every edge is set to the longest one around the same center, for example lengths
			// (1,3,2) all become 3.
			double max = double.NegativeInfinity;
			for (int i = 0; i < 3; ++i) {
				double thisLength = Length[i];
				if (max < thisLength) max = thisLength;
			}
			for (int i = 0; i < 3; ++i)
				RescaleLengthTo (i, max);
		}
		#endregion
		#region Properties
		public Vector Center 
		{ 
			get { return (maxExtents + minExtents) / 2.0; } 
			set { ShiftTo (value); }
		}
		public Vector Span { get { return (maxExtents - minExtents) / 2.0; } }
		/// <summary>
		/// Half of the space diagonal, which is the radius of a sphere around Center that holds
		/// every corner.
		/// </summary>
		public double SphereRadius { get { return Span.Length; } }
		#endregion
		#region Operations
		/// <summary>
		/// Combines two boxes, using max and min values.
		/// </summary>
		/// <param name="a">First box</param>
		/// <param name="b">Second box</param>
		/// <returns>Combined <c>Box</c></returns>
		public static Box operator+ (Box a, Box b)
		{
			// The result is empty only when both operands are; otherwise the operands' own empty
			// flags are not consulted, so an empty operand still adds its stored extents.
			Box combined = new Box ();
			combined.empty = a.empty && b.empty;
			for (int i = 0; i < 3; ++i) {
				combined.minExtents[i] = Math.Min (a.minExtents[i], b.minExtents[i]);
				combined.maxExtents[i] = Math.Max (a.maxExtents[i], b.maxExtents[i]);
			}
			return combined;
		}
		/// <summary>
		/// Intersect two boxes, using max and min values.
		/// </summary>
		/// <param name="a">First box</param>
		/// <param name="b">Second box</param>
		/// <returns>Combined <c>Box</c></returns>
		public static Box operator* (Box a, Box b)
		{
			// A non-disjoint result is empty only when either operand is empty.
			Box combined = new Box ();
			combined.empty = a.empty || b.empty;
			for (int i = 0; i < 3; ++i) {
				combined.minExtents[i] = Math.Max (a.minExtents[i], b.minExtents[i]);
				combined.maxExtents[i] = Math.Min (a.maxExtents[i], b.maxExtents[i]);
				// If any axis has no overlap, the whole intersection is empty, so the loop stops
				// early instead of keeping inverted extents.
				if (combined.minExtents[i] > combined.maxExtents[i]) {
					return new Box (); // return an empty box
				}
			}
			return combined;
		}
		#endregion
		#region Tests
		/// <summary>
		/// Check, that the point is inside the box (minExtents ≤ point &lt; maxExtents)
		/// </summary>
		/// <param name="point">Point to check.</param>
		public bool PointIsInside (Vector point)
		{
			bool result = true;
			for (int i = 0; i < 3; ++i)
				result &= PointIsInside (point, i);
			return result;
		}
		public bool PointIsInside (Vector point, int dim)
		{
			// The lower bound is inclusive and the upper bound exclusive, so a point on maxExtents
			// is outside; ResizeByEPS widens the box by 2e-10 so such boundary points still count.
			return (point[dim] >= minExtents[dim] && point[dim] < maxExtents[dim]);
		}
		/// <summary>
		/// Check, that the point is inside the box.
		/// (Box represents differential envelope of what may be assumed to be inside.)
		/// </summary>
		/// <param name="point">Point to check,.</param>
		public bool PointIsInside (DifVector point)
		{
			bool result = true;
			for (int i = 0; i < 3; ++i)
				result &= PointIsInside (point, i);
			return result;
		}
		public bool PointIsInside (DifVector point, int dim)
		{
			return (point.S[dim].V >= minExtents.S[dim] && point.S[dim].V < maxExtents.S[dim]);
		}
		#endregion
		#region IO Functions

		public static int SizeOf ()
		{
			// Two vectors plus one slot for the empty flag.
			return 2 * Vector.SizeOf () + 1;
		}
		public int Copy (ref Box to)
		{
			// Values are written into the target's existing vectors, so the target keeps its own
			// vector objects instead of sharing them with this box.
			to.minExtents.Set (minExtents);
			to.maxExtents.Set (maxExtents);
			to.empty = empty;
			return SizeOf ();
		}
		#endregion
		#region Intersection calculations
		/// <summary>
		/// Checks, whether the ray hits the box, by intersecting the ray with the slabs of each coordinate.
		/// </summary>
		/// <param name="position">Ray start.</param>
		/// <param name="direction">Ray direction.</param>
		/// <param name="inversedDirection">Ray inversed directoin.</param>
		/// <remarks><para>Accelleration ideas: mostly,
		/// <c>(tmax >= max(0.0, tmin))</c>, if all tmin, tmax are calculated.. (?)
		/// 
		/// Currently I imply strict &lt; for the test, while &lt;= may be more correct (?)</para>
		/// </remarks>
		public bool IsHit (Vector position, Vector direction, Vector inversedDirection)
		{
			// sanity check
			// if f1 * d1 > 0, that is 0 ≤ f1 < inf, then f1 * d1 > 0, if f1 * d1 <= 0, there is no crossing.
			// f1 < 0, d1 < 0 or f1 > 0, d1 > 0. The assumption that both point and direction are not zero should be valid.
			if (!PointsTowards (position, direction))
				return false;
			// OK, if there is crossing, it should be within two intervals
			double tmin, tmax, t1, t2;
			// t1, t2 are crossing for x coordinate,
			t1 = (minExtents.X - position.X) * inversedDirection.X;
			// Every t is multiplied by the precomputed 1/direction, so a zero direction component
			// yields infinities that Min and Max still order; if the start coordinate lies exactly
			// on a slab plane, 0 * infinity gives NaN and the result then depends on how Math.Min
			// and Math.Max treat NaN.
			t2 = (maxExtents.X - position.X) * inversedDirection.X;
			tmin = Math.Min (t1, t2);
			tmax = Math.Max (t1, t2);
			// t1, t2 are crossings for y coordinate,
			t1 = (minExtents.Y - position.Y) * inversedDirection.Y;
			t2 = (maxExtents.Y - position.Y) * inversedDirection.Y;
			tmin = Math.Max (tmin, Math.Min (t1, t2));
			tmax = Math.Min (tmax, Math.Max (t1, t2));
			// t1, t2 are crossings for z coordinate,
			t1 = (minExtents.Z - position.Z) * inversedDirection.Z;
			t2 = (maxExtents.Z - position.Z) * inversedDirection.Z;
			tmin = Math.Max (tmin, Math.Min (t1, t2));
			tmax = Math.Min (tmax, Math.Max (t1, t2));
			// the ray hits the box, if the intervals overlap
			return tmax >= tmin;
		}
		/// <summary>
		/// Rays that do not point towards the box are not an intersection obviously.
		/// </summary>
		/// <returns><c>true</c>, if point towards box, <c>false</c> otherwise.</returns>
		/// <param name="position">Ray position.</param>
		/// <param name="direction">Ray direction.</param>
		public bool PointsTowards (Vector position, Vector direction)
		{
			// On each axis the ray is rejected only when the start is outside the slab and the
			// direction moves further away; a zero component or a start inside the slab lets that
			// axis pass.
			if ((position.X < minExtents.X && direction.X < 0) || (position.X > maxExtents.X && direction.X > 0)) return false;
			if ((position.Y < minExtents.Y && direction.Y < 0) || (position.Y > maxExtents.Y && direction.Y > 0)) return false;
			if ((position.Z < minExtents.Z && direction.Z < 0) || (position.Z > maxExtents.Z && direction.Z > 0)) return false;
			return true;
		}
		#endregion
		#region Indexer
		public Vector this [int i]
		{
			get
			{ 
				switch (i) {
				case 0:
					// The stored vector is returned, so changing it changes this box; the setter
					// instead copies the value in.
					return minExtents;
				case 1:
					return maxExtents;
				default:
					throw (new IndexOutOfRangeException ());
				}
			}
			set 
			{
				switch (i) {
				case 0:
					minExtents.Set (value);
					break;
				case 1:
					maxExtents.Set (value);
					break;
				default:
					throw (new IndexOutOfRangeException ());
				}
			}
		}
		#endregion
		#region Implementation of IEnumerable<Vector> interface


		public IEnumerator<Vector> GetEnumerator ()
		{
			// A fresh list is built on each call, yielding min then max; the vectors are the box's
			// own objects.
			List<Vector> vectors = new List<Vector> ();
			vectors.Add (minExtents);
			vectors.Add (maxExtents);
			return vectors.GetEnumerator ();
		}
		/// <summary>
		/// Implementation of IEnumerable interface.
		/// </summary>
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator ()
		{
			return GetEnumerator ();
		}

		#endregion
		#region Python and other string outputs
		/// <summary>
		/// Gets the python format.
		/// </summary>
		/// <returns>Format string suitable to get the representation of the box as an array in python:
		/// (minExtent, maxExtent).</returns>
		public static string GetPythonFormat ()
		{
			return "({0}, {1})";
		}
		/// <summary>
		/// Converts to the python format, using the varname, if *any* to create a variable to store the result.
		/// </summary>
		/// <returns>The python format string of the vector.</returns>
		/// <param name="varname">Variable name.</param>
		public string PythonString (string varname = "")
		{
			// With a name, the output becomes a Python assignment, for example "b = (min, max)".
			if (varname == null || varname == "")
				return Format (GetPythonFormat (), Vector.GetPythonFormat ());
			else
				return Format (varname + " = " + GetPythonFormat (), Vector.GetPythonFormat ());
		}
		/// <summary>
		/// Converts to the given format.
		/// </summary>
		/// <returns>The string, representing the vector in a custom format.</returns>
		/// <param name="format">Format string, two parameter format string to fill (minimal and maximal extents of the box).</param>
		/// <param name="vecFormat">Vector format string to use for vectors.</param>
		public string Format (string format, string vecFormat)
		{
			return string.Format (format, minExtents.Format (vecFormat), maxExtents.Format (vecFormat));
		}
		/// <summary>
		/// Gets the default format.
		/// </summary>
		/// <returns>Default format, suitable to uese alongside <c>Vector.GetDefaultFormat ()</c>.</returns>
		public static string GetDefaultFormat ()
		{
			return "{0} -> {1}";
		}
		/// <summary>
		/// Converts to string representation.
		/// </summary>
		/// <returns>String representation.</returns>
		public override string ToString ()
		{
			return Format (GetDefaultFormat (), Vector.GetDefaultFormat ());
		}
		#endregion
	}

	// I realise that this class does not belong here, and should be in a separate file, but for now keep
	// it here to have a common namespace and all things separated.

	/// <summary>
	/// Bounding box combines the actual defition of limits with a sign, providing an envelop of the bounded shape, if necessary.
	/// </summary>
	public class BoundingBox
	{
		Box limits;
		int[] signs;
		public BoundingBox ()
			: this (new Box (), 0, 0, 0)
		{
		}
		public BoundingBox (Box _limits, int xSign = 0, int ySign = 0, int zSign = 0)
		{
			// The given box is copied, so later changes to the caller's box do not affect this
			// one.
			limits = new Box (_limits);
			signs = new int[3];
			// Any non-zero sign is reduced to +1 or -1, for example -7 becomes -1; 0 means the
			// axis is ignored.
			signs [0] = xSign == 0 ? 0 : xSign / Math.Abs (xSign);
			signs [1] = ySign == 0 ? 0 : ySign / Math.Abs (ySign);
			signs [2] = zSign == 0 ? 0 : zSign / Math.Abs (zSign);
		}

		public void Set (Box _limits, int xSign = 0, int ySign = 0, int zSign = 0)
		{
			limits.Set (_limits);
			signs [0] = xSign == 0 ? 0 : xSign / Math.Abs (xSign);
			signs [1] = ySign == 0 ? 0 : ySign / Math.Abs (ySign);
			signs [2] = zSign == 0 ? 0 : zSign / Math.Abs (zSign);
		}
		public Box Limits {
			get { return limits; } 
			set { limits.Set (value); }
		}

		/// <summary>
		/// Decides, whether the point lies on the main (+) side of the decision boundary.
		/// </summary>
		/// <returns><c>true</c>, if the limits are empty or the point is inside the limits in every dimension with positive sign
		/// and outside them in every dimension with negative sign; <c>false</c> otherwise.</returns>
		/// <param name="point">Intersecting ray point</param>
		public bool PointIsPositive (Vector point)
		{
			bool res = true;
			// An empty box imposes no boundary, so every point counts as positive.
			if (limits.IsEmpty) return true;
			for (int i = 0; i < 3; ++i) {
				// On a positive axis the point must lie inside the slab, on a negative axis
				// outside it; zero axes are skipped, so all signs zero gives true.
				if (signs[i] > 0)
					res &= limits.PointIsInside (point, i);
				else if (signs[i] < 0)
					res &= !limits.PointIsInside (point, i);
			}
			return res;
		}

		/// <summary>
		/// Decides, whether the point lies on the main (+) side of the decision boundary.
		/// </summary>
		/// <returns><c>true</c>, if the point is inside the limits in every dimension with positive sign
		/// and outside them in every dimension with negative sign; <c>false</c> otherwise.</returns>
		/// <param name="point">Intersecting ray point</param>
		public bool PointIsPositive (DifVector point)
		{
			bool res = true;
			// Unlike the Vector overload, an empty box is not treated specially, so its stored
			// extents are tested directly.
			for (int i = 0; i < 3; ++i) {
				if (signs[i] > 0)
					res &= limits.PointIsInside (point, i);
				else if (signs[i] < 0)
					res &= !limits.PointIsInside (point, i);
			}
			return res;
		}
	}
}
