using System;

namespace RayTracerDataModel {
	/// <summary>
	/// Axis-aligned bounding box.
	/// </summary>
	public class Box {

		// we only use two vectors internally
		private Vector minExtents;
		private Vector maxExtents;
		/// <summary>
		/// Tracks whether the box covers anything yet. The Resize overloads check it, and while it
		/// is true the extents are placeholders that the first Resize replaces.
		/// </summary>
		private bool empty;

		// Properties ////////////////////////////////////////////////////

		/// <summary>
		/// Minimum extents of the box.
		/// </summary>
		public Vector MinExtents {
			get { return this.minExtents; }
			set {
				this.minExtents = value;
			}
		}

		/// <summary>
		/// Maximum extents of the box.
		/// </summary>
		public Vector MaxExtents {
			get { return this.maxExtents; }
			set {
				this.maxExtents = value;
			}
		}

		public bool IsEmpty {
			get { return this.empty; }
		}

		// Constructors //////////////////////////////////////////////////

		/// <summary>
		/// Creates an empty box without initializing the extents.
		/// </summary>
		public Box() {
			// These extents carry no meaning while empty is true. Resize and SetBox overwrite them
			// before any real use.
			this.minExtents = new Vector(VectorType.POINT);
			this.maxExtents = new Vector(VectorType.POINT);
			this.empty = true;
		}

		/// <summary>
		/// Creates a new Box as a copy of the one given.
		/// </summary>
		/// <param name="box">The box to create a copy of</param>
		public Box(Box box) {
			this.minExtents = new Vector(box.minExtents);
			this.maxExtents = new Vector(box.maxExtents);
			this.empty = box.empty;
		}

		/// <summary>
		/// Creates a new Box for the given minimum and maximum extents.
		/// </summary>
		/// <param name="vec1">Minimum or maximum extents.</param>
		/// <param name="vec2">Opposite extents.</param>
		/// <param name="extentsAreCorrect">If the vectors' order is correct or they must be swapped to form correct extents, </param>
		public Box(Vector vec1, Vector vec2, bool extentsAreCorrect = false) {
			if (extentsAreCorrect) {
				// The caller guarantees vec1 <= vec2 on every axis, so no per-axis swap is done.
				this.minExtents = new Vector(VectorType.POINT, vec1);
				this.maxExtents = new Vector(VectorType.POINT, vec2);
			}
			else {
				// Orders each axis separately, so the two vectors may be any pair of opposite
				// corners. For example (1,5,2) and (3,0,4) give min (1,0,2) and max (3,5,4).
				this.minExtents = new Vector(VectorType.POINT, Math.Min(vec1.X, vec2.X), Math.Min(vec1.Y, vec2.Y), Math.Min(vec1.Z, vec2.Z));
				this.maxExtents = new Vector(VectorType.POINT, Math.Max(vec1.X, vec2.X), Math.Max(vec1.Y, vec2.Y), Math.Max(vec1.Z, vec2.Z));
			}
			this.empty = false;
		}

		/// <summary>
		/// Creates a new Box with the given extents.
		/// </summary>
		/// <param name="x1"><paramref name="x1"/>x<paramref name="x2"/>-extent.</param>
		/// <param name="x2"><paramref name="x1"/>x<paramref name="x2"/>-extent.</param>
		/// <param name="y1"><paramref name="y1"/>x<paramref name="y2"/>-extent.</param>
		/// <param name="y2"><paramref name="y1"/>x<paramref name="y2"/>-extent.</param>
		/// <param name="z1"><paramref name="z1"/>x<paramref name="z2"/>-extent.</param>
		/// <param name="z2"><paramref name="z1"/>x<paramref name="z2"/>-extent.</param>
		public Box(double x1, double x2, double y1, double y2, double z1, double z2) {
			this.minExtents = new Vector(VectorType.POINT, Math.Min(x1, x2), Math.Min(y1, y2), Math.Min(z1, z2));
			this.maxExtents = new Vector(VectorType.POINT, Math.Max(x1, x2), Math.Max(y1, y2), Math.Max(z1, z2));
			this.empty = false;
		}

		/// <summary>
		/// Creates a cubic box symmetric to the origin.
		/// May not be empty.
		/// </summary>
		/// <param name="a">(pos|neg) x,y,z-extents.</param>
		public Box(double a) {
			// Abs makes the sign of a irrelevant. Both a=-2 and a=2 give [-2,2] on every axis.
			this.minExtents = new Vector(VectorType.POINT, -Math.Abs(a), -Math.Abs(a), -Math.Abs(a));
			this.maxExtents = new Vector(VectorType.POINT, Math.Abs(a), Math.Abs(a), Math.Abs(a));
			this.empty = false;
		}

		/// <summary>
		/// Sets the extents of this box to the extents of the given one.
		/// </summary>
		/// <param name="box">The box to copy the extents from.</param>
		public void SetBox(Box box) {
			this.minExtents = new Vector(box.minExtents);
			this.maxExtents = new Vector(box.maxExtents);
			// Copies the empty flag too, so copying an empty box leaves this one empty.
			this.empty = box.empty;
		}

		/// <summary>
		/// Sets the extents for the x-coordinate, swapping min and max if required for correctness.
		/// </summary>
		public void SetX(double min, double max) {
			this.minExtents.X = Math.Min(min, max);
			this.maxExtents.X = Math.Max(min, max);
		}

		/// <summary>
		/// Sets the extents for the y-coordinate, swapping min and max if required for correctness.
		/// </summary>
		public void SetY(double min, double max) {
			this.minExtents.Y = Math.Min(min, max);
			this.maxExtents.Y = Math.Max(min, max);
		}

		/// <summary>
		/// Sets the extents for the z-coordinate, swapping min and max if required for correctness.
		/// </summary>
		public void SetZ(double min, double max) {
			this.minExtents.Z = Math.Min(min, max);
			this.maxExtents.Z = Math.Max(min, max);
		}

		/// <summary>
		/// Sets the extents for the given dimension, swapping min and max if required for correctness.
		/// </summary>
		/// <param name="i">Coordinate dimension: x=0, y=1, z=2.</param>
		public void SetS(int i, double min, double max) {
			// S is indexed by dimension: 0=x, 1=y, 2=z.
			this.minExtents.S[i] = Math.Min(min, max);
			this.maxExtents.S[i] = Math.Max(min, max);
		}

		/// <summary>
		/// Scales the box with transformation and moves it to the translation point.
		/// </summary>
		/// <param name="by">The affine by which to transform this Box.</param>
		public void Transform(Affine by) {
			// If the affine leaves everything unchanged, the box is left as it is.
			if (!by.Transformed) return;
			// With translation only, the box stays axis-aligned, so moving both corners is exact.
			if (!by.Rotated) {
				/* No rotation, simple movement.
				 */
				Shift(by.T);
				return;
			}

			/* First, create a Cuboid from the box, then transform it and find the
			 * new extents of the new shape to create a new box.
			 */
			Cuboid cuboid = new Cuboid(this);
			cuboid.Transform(by);
			SetBox(cuboid.Extents);
		}

		/// <summary>
		/// Shifts the whole box by the given vector.
		/// </summary>
		/// <param name="shiftVector">The vector to be shifted with.</param>
		public void Shift(Vector shiftVector) {
			minExtents += shiftVector;
			maxExtents += shiftVector;
		}

		// Different properties //////////////////////////////////////////

		/// <summary>
		/// Length/span in x-dimension.
		/// </summary>
		public double LengthX { get { return this.maxExtents.X-this.minExtents.X; } }
		/// <summary>
		/// Length/span in y-dimension.
		/// </summary>
		public double LengthY { get { return this.maxExtents.Y-this.minExtents.Y; } }
		/// <summary>
		/// Length/span in z-dimension.
		/// </summary>
		public double LengthZ { get { return this.maxExtents.Z-this.minExtents.Z; } }
		/// <summary>
		/// Length/span in the given coordinate-dimenstion.
		/// </summary>
		/// <param name="dimension">x=0, y=1, z=2.</param>
		public double LengthS(int dimension) { return this.maxExtents.S[dimension]-this.minExtents.S[dimension]; }

		// Operations /////////////////////////////////////////////////////

		/// <summary>
		/// Resize the box to cover the given point.
		/// </summary>
		/// <param name="pointToCover">A point that must be covered by the box.</param>
		public void Resize(Vector pointToCover) {
			// The first covered point makes a zero-size box at that point. It is copied so later
			// edits do not alias the caller's vector.
			if (this.empty) {
				minExtents = new Vector(pointToCover);
				maxExtents = new Vector(pointToCover);
				this.empty = false;
				return;
			}
			// Each axis is widened independently. A point already inside changes nothing.
			if (pointToCover.X < this.minExtents.X) this.minExtents.X = pointToCover.X;
			if (pointToCover.X > this.maxExtents.X) this.maxExtents.X = pointToCover.X;
			if (pointToCover.Y < this.minExtents.Y) this.minExtents.Y = pointToCover.Y;
			if (pointToCover.Y > this.maxExtents.Y) this.maxExtents.Y = pointToCover.Y;
			if (pointToCover.Z < this.minExtents.Z) this.minExtents.Z = pointToCover.Z;
			if (pointToCover.Z > this.maxExtents.Z) this.maxExtents.Z = pointToCover.Z;
		}

		/// <summary>
		/// Resize the box to cover the given point.
		/// </summary>
		/// <param name="pointToCover">A point that must be covered by the box.</param>
		public void Resize(DifVector pointToCover) {
			Resize((Vector)pointToCover);
		}

		/// <summary>
		/// Resize the box to cover the given point.
		/// </summary>
		/// <param name="xToCover">x-coordinate of the point to cover.</param>
		/// <param name="yToCover">y-coordinate of the point to cover.</param>
		/// <param name="zToCover">z-coordinate of the point to cover.</param>
		public void Resize(double xToCover, double yToCover, double zToCover) {
			Resize(new Vector(VectorType.POINT, xToCover, yToCover, zToCover));
		}

		/// <summary>
		/// Resize the box to cover the given other box.
		/// </summary>
		/// <param name="boxToCover">The other box.</param>
		public void Resize(Box boxToCover) {
			if (this.empty) {
				// just use the other box extents
				SetBox(boxToCover);
				// SetBox copied the other box's flag, which may be true. This forces the box to
				// count as non-empty.
				this.empty = false;
				return;
			}
			if (boxToCover.minExtents.X < this.minExtents.X) this.minExtents.X = boxToCover.minExtents.X;
			if (boxToCover.maxExtents.X > this.maxExtents.X) this.maxExtents.X = boxToCover.maxExtents.X;
			if (boxToCover.minExtents.Y < this.minExtents.Y) this.minExtents.Y = boxToCover.minExtents.Y;
			if (boxToCover.maxExtents.Y > this.maxExtents.Y) this.maxExtents.Y = boxToCover.maxExtents.Y;
			if (boxToCover.minExtents.Z < this.minExtents.Z) this.minExtents.Z = boxToCover.minExtents.Z;
			if (boxToCover.maxExtents.Z > this.maxExtents.Z) this.maxExtents.Z = boxToCover.maxExtents.Z;
		}

		/// <summary>
		/// Resizes this box to cover for errors.
		/// </summary>
		public void ResizeByEPS() {
			// Widens every side by 2e-10, so each length grows by 4e-10. This helps rounding-error
			// hits on the faces still fall inside.
			this.minExtents.X -= 2e-10;
			this.minExtents.Y -= 2e-10;
			this.minExtents.Z -= 2e-10;
			this.maxExtents.X += 2e-10;
			this.maxExtents.Y += 2e-10;
			this.maxExtents.Z += 2e-10;
		}

		/// <summary>
		/// Changes the length of the given dimension to the given length by changing the cordinates evenly to both sides.
		/// </summary>
		/// <param name="dim">The dimension to change (x=0, y=1, z=2).</param>
		/// <param name="length">The length to set.</param>
		public void RescaleLengthTo(int dim, double length) {
			// Keeps the center fixed. For example, min 2 and max 6 rescaled to 10 gives center 4
			// and a new range of -1..9. A negative length would put min above max.
			double oldMittelpunkt = (maxExtents.S[dim] + minExtents.S[dim]) / 2.0;
			minExtents.S[dim] = oldMittelpunkt - length / 2.0;
			maxExtents.S[dim] = oldMittelpunkt + length / 2.0;
		}

		/// <summary>
		/// Transforms this box into a cube (all lengths are equal).
		/// </summary>
		public void Uniform() {
			// Starting at negative infinity lets the first length always win. For example, lengths
			// 2, 4, 6 become 6, 6, 6 around the unchanged center.
			double maxlength = double.NegativeInfinity;
			for (int i = 0; i < 3; i++) {
				double length = this.LengthS(i);
				if (maxlength < length) {
					maxlength = length;
				}
			}
			for (int i = 0; i < 3; i++) {
				RescaleLengthTo(i, maxlength);
			}
		}

		/// <summary>
		/// The center coordinate point of this box. Setting this does only move the box, no scaling.
		/// </summary>
		public Vector Center {
			get {
				return new Vector(VectorType.POINT, (this.maxExtents.X+this.minExtents.X)/2,
					(this.maxExtents.Y+this.minExtents.Y)/2,
					(this.maxExtents.Z+this.minExtents.Z)/2);
			}
			set {
				for (int i = 0; i < 3; i++) {
					// shift is the current center minus the target. Subtracting it from both ends
					// moves the box without changing its lengths.
					double shift = (this.maxExtents.S[i]+this.minExtents.S[i])/2-value.S[i];
					this.minExtents.S[i] -= shift;
					this.maxExtents.S[i] -= shift;
				}
			}
		}

		/// <summary>
		/// Vector pointing to half the breadths of this box.
		/// </summary>
		public Vector Span {
			get {
				// Half of each length. Lengths 2, 4, 4 give (1,2,2).
				return new Vector(VectorType.POINT, (this.maxExtents.X-this.minExtents.X)/2,
					(this.maxExtents.Y-this.minExtents.Y)/2,
					(this.maxExtents.Z-this.minExtents.Z)/2);
			}
		}

		/// <summary>
		/// Radius (length of the span vector) of the bounding sphere.
		/// </summary>
		public double SphereRadius {
			// Half of the box diagonal. For example, span (1,2,2) gives a radius of 3.
			get { return this.Span.Length; }
		}

		/// <summary>
		/// Create an enclosing box from two boxes (union).
		/// </summary>
		public static Box operator + (Box a, Box b) {
			// Takes the per-axis min of the mins and max of the maxes. The IsEmpty flags of a and
			// b are not consulted, so their stored extents are used as they are.
			Box result = new Box();
			for (int i = 0; i < 3; i++) {
				result.minExtents.S[i] = Math.Min(a.minExtents.S[i], b.minExtents.S[i]);
				result.maxExtents.S[i] = Math.Max(a.maxExtents.S[i], b.maxExtents.S[i]);
			}
			result.empty = false;
			return result;
		}

		/// <summary>
		/// Intersection of two boxes.
		/// </summary>
		public static Box operator * (Box a, Box b) {
			Box result = new Box();
			for (int i = 0; i < 3; i++) {
				result.minExtents.S[i] = Math.Max(a.minExtents.S[i], b.minExtents.S[i]);
				result.maxExtents.S[i] = Math.Min(a.maxExtents.S[i], b.maxExtents.S[i]);
				// Disjoint on any axis gives a fresh empty box. Boxes that only touch give min ==
				// max, which yields a flat, non-empty box.
				if (result.minExtents.S[i] > result.maxExtents.S[i]) return new Box(); // empty
			}
			result.empty = false;
			return result;
		}

		/// <summary>
		/// Check if the given ray hits this box at in any way.
		/// There should be an extra check for empty boxes.
		/// </summary>
		/// <param name="ray">The ray beeing tested.</param>
		/// <param name="inversedDirection">It can be expensive to compute this often, so give the inversed direction of the given ray here.</param>
		public bool IsHit(Ray ray, Vector inversedDirection) {
			// Cheap rejection: a ray moving away from the box on some axis can never reach it, so
			// the slab math is skipped.
			if (!this.PointsTowards(ray)) {
				return false;
			}

			double t1, t2;
			// Slab method. For each axis, b1 and b2 are the ray parameters where it crosses the
			// two bounding planes. t1 keeps the latest entry and t2 the earliest exit.
			// inversedDirection must hold the component-wise reciprocals of the direction.
			double b1 = (this.minExtents.X-ray.Position.X.V) * inversedDirection.X;
			double b2 = (this.maxExtents.X-ray.Position.X.V) * inversedDirection.X;
			t1 = Math.Min(b1, b2);
			t2 = Math.Max(b1, b2);
			b1 = (this.minExtents.Y-ray.Position.Y.V) * inversedDirection.Y;
			b2 = (this.maxExtents.Y-ray.Position.Y.V) * inversedDirection.Y;
			t1 = Math.Max(t1, Math.Min(b1, b2));
			t2 = Math.Min(t2, Math.Max(b1, b2));
			b1 = (this.minExtents.Z-ray.Position.Z.V) * inversedDirection.Z;
			b2 = (this.maxExtents.Z-ray.Position.Z.V) * inversedDirection.Z;
			t1 = Math.Max(t1, Math.Min(b1, b2));
			t2 = Math.Min(t2, Math.Max(b1, b2));
			// Equality counts as a hit, so a ray grazing an edge or face is accepted.
			return t2>=t1;
		}

		/// <summary>
		/// Check if the given ray points into the direction of this box and actively
		/// ignores the position of this box.
		/// </summary>
		public bool PointsTowards(Ray ray) {
			// For each axis, a ray start outside one side that moves further away on that axis is
			// rejected. A zero direction component never rejects.
			if ((ray.Position.X<minExtents.X && ray.Direction.X<0) || (ray.Position.X>maxExtents.X && ray.Direction.X>0)) return false;
			if ((ray.Position.Y<minExtents.Y && ray.Direction.Y<0) || (ray.Position.Y>maxExtents.Y && ray.Direction.Y>0)) return false;
			if ((ray.Position.Z<minExtents.Z && ray.Direction.Z<0) || (ray.Position.Z>maxExtents.Z && ray.Direction.Z>0)) return false;
			return true;
		}

		/// <summary>
		/// Check if the given point is inside this box. The lower boundaries are counted
		/// as "inside", the upper ones are not.
		/// </summary>
		/// <param name="point">The point that might be inside the box.</param>
		/// <returns>true if the point is inside, false otherwise.</returns>
		public bool PointIsInside(DifVector point) {
			// All three dimensions are evaluated, and the point is inside only if every one
			// passes.
			bool inside = true;
			for (int i = 0; i < 3; i++) {
				inside &= PointIsInside(point, i);
			}
			return inside;
		}

		/// <summary>
		/// Check if the coordinate of the given point is within the boundaries of the
		/// given dimension of this box.
		/// </summary>
		/// <param name="point">The point in question.</param>
		/// <param name="dim">The dimension to check (x=0, y=1, z=2).</param>
		/// <returns>true if the coordinate is inside, false otherwise.</returns>
		public bool PointIsInside(DifVector point, int dim) {
			// The interval is half-open, [min, max). A point on the max face is outside, so boxes
			// sharing a face do not both claim it.
			return (point.S[dim].V >= this.minExtents.S[dim]) && (point.S[dim].V < this.maxExtents.S[dim]);
		}

		public bool Infinite {
			get {
				for (int i = 0; i < 3; i++) {
					// True as soon as any single extent coordinate is plus or minus infinity.
					if (Math.Abs(this.minExtents.S[i]) >= double.PositiveInfinity ||
					    Math.Abs(this.maxExtents.S[i]) >= double.PositiveInfinity)
						return true;
				}
				return false;
			}
		}

		public override string ToString() {
			// The leading "" makes the + a string concatenation, so the Vector ToString results
			// are joined.
			return "" + minExtents + " -> " + maxExtents;
		}
	}
}
