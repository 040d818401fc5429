/*
 * Declares the geometric operations an implementing type must support: affine or matrix-pair
 * transforms, shifts, rotations about axes, points or vectors, scaling and skewing. Each operation
 * family has an overload taking an extra Affine named ext.
 */
namespace RTMath {
	public interface Transformation {
			
		// atomic operations	
		void Transform( Affine by );

		void Transform( Affine by, Affine ext );
		
		void Transform( Matrix _m, Matrix _mi );

		void Transform( Matrix _m, Matrix _mi, Affine ext );
		
		void Shift( Vector by );

		void Shift( Vector by, Affine ext ) ;

		void ShiftTo( Vector to );

		void ShiftTo( Vector to, Affine ext ) ;

		void RotateX( double angle );

		void RotateX( double angle, Affine ext );
		
		/// <summary>
		/// These Vector overloads of the axis rotations take a point to rotate about instead of an
		/// ext Affine.
		/// </summary>
		void RotateX( double angle, Vector pointAbout );
		
		void RotateY( double angle );

		void RotateY( double angle, Affine ext );
		
		void RotateY( double angle, Vector pointAbout );

		void RotateZ( double angle );

		void RotateZ( double angle, Affine ext );
		
		void RotateZ( double angle, Vector pointAbout );
		
		void RotateVector( double angle, Vector vectorAbout );
		
		void RotateVector( double angle, Vector vectorAbout, Affine ext );

		void RotateVector( double angle, Vector vectorAbout, Vector pointAbout );
		
		void Scale( double by );
		
		void Scale( double by, Affine ext );

		void Scale( Vector by );
		
		void Scale( Vector by, Affine ext );

		void Skew( Vector by );
		
		void Skew( Vector by, Affine ext );
		
		}

	}
