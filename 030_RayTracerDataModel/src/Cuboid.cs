namespace RayTracerDataModel {
	/// <summary>
	/// A cuboid with an origin and three edges.
	/// </summary>
	public class Cuboid {
		/// <summary>
		/// Origin is one corner. The three edge vectors span the cuboid from it, and the other
		/// corners are sums of origin and edges.
		/// </summary>
		private Vector origin;
		private Vector xVector;
		private Vector yVector;
		private Vector zVector;

		/// <summary>
		/// Create a new Cuboid from scratch. THIS CUBOID IS EMPTY!
		/// </summary>
		public Cuboid() : this(new Box()) {}

		/// <summary>
		/// Create a new Cuboid from the given box.
		/// </summary>
		public Cuboid(Box box) {
			// The origin is taken from the box's min corner. The edges are built as VECTOR type
			// while the origin is a POINT, and each is passed to the affine as that type.
			origin = new Vector(VectorType.POINT, box.MinExtents);
			xVector = new Vector(VectorType.VECTOR, box.LengthX, 0, 0);
			yVector = new Vector(VectorType.VECTOR, 0, box.LengthY, 0);
			zVector = new Vector(VectorType.VECTOR, 0, 0, box.LengthZ);
		}

		/// <summary>
		/// The extents of the minimum axis-alligned bounding box of this cuboid.
		/// </summary>
		public Box Extents {
			get {
				// The origin is itself a corner, so it seeds both min and max.
				Vector min = new Vector(this.origin);
				Vector max = new Vector(this.origin);

				// The seven remaining corners. points[6] is origin + x + y + z, the corner
				// opposite the origin.
				const int anzahl = 7;
				Vector[] points = new Vector[anzahl];
				points[0] = this.origin + this.xVector;
				points[1] = this.origin + this.yVector;
				points[2] = this.origin + this.zVector;
				points[3] =  points[0] + this.yVector;
				points[4] =  points[0] + this.zVector;
				points[5] =  points[1] + this.zVector;
				points[6] =  points[5] + this.xVector;
				for (int i = 0; i < anzahl; i++) {
					for (int s = 0; s < 3; s++) {
						if (points[i].S[s] < min.S[s]) min.S[s] = points[i].S[s];
						if (points[i].S[s] > max.S[s]) max.S[s] = points[i].S[s];
					}
				}
				// min and max are already ordered per axis, so the swapping step is skipped.
				return new Box(new Vector(min), new Vector(max), true);
			}
		}

		/// <summary>
		/// Apply a transformation to the current cuboid.
		/// </summary>
		/// <param name="by">The affine transformation to apply.</param>
		public void Transform(Affine by) {
			// Each part is transformed on its own, so the edges stay relative to the new origin.
			this.origin = by.ApplyTransformation(this.origin);
			this.xVector = by.ApplyTransformation(this.xVector);
			this.yVector = by.ApplyTransformation(this.yVector);
			this.zVector = by.ApplyTransformation(this.zVector);
		}
	}
}
