/*
 * Builds an Affine for viewing one of three coordinate planes. The constructor applies a fixed
 * rotation sequence for the chosen plane, then rotates about X by ObliqueTheta and about Z by
 * ObliquePhi. An optional decenter shift can follow. ZSign is true only for the XZ window. The
 * copy constructors build a new Affine from the original's.
 */
namespace RTMath {
	public enum Window2D {
		XY = 0,
		YZ = 1,
		XZ = 2,
		/// <summary>
		/// D2 is an alias with the same value as XY.
		/// </summary>
		D2 = XY
	}

	public class Window2DAffine {
		public double ObliqueTheta;
		public double ObliquePhi;
		public Affine Af;
		public bool ZSign;
		
		public Window2DAffine( Window2D window = Window2D.XY ) : this( window, 0.0, 0.0 ) {

			}

		public Window2DAffine( Window2D window, double _obliqueTheta, double _obliquePhi, Vector decenter ) : this( window, _obliqueTheta, _obliquePhi ) {
			// The shift runs after the chained constructor has applied all rotations.
			Af.Shift( decenter );
			}

		public Window2DAffine( Window2D window, double _obliqueTheta, double _obliquePhi ) {
			
			// init with unit matrix
			ObliqueTheta = _obliqueTheta;
			ObliquePhi = _obliquePhi;
			Af = new Affine();
		
			// Rotations are applied in the listed order, so reordering them changes the result. A
			// window value outside the three cases leaves Af unrotated and ZSign false.
			switch( window ) {
				case Window2D.XY: 
						ZSign = false;
						Af.RotateX( ObliqueTheta );
						Af.RotateZ( ObliquePhi );
						break;

				case Window2D.XZ:
						ZSign = true;
						Af.RotateX( SimpleMath.Radians( -90.0 ) );
						Af.RotateY( SimpleMath.Radians( 180 ) );
						Af.RotateZ( SimpleMath.Radians( 180 ) );
						Af.RotateX( ObliqueTheta );
						Af.RotateZ( ObliquePhi );
						break;

				case Window2D.YZ:
						ZSign = false;	
						Af.RotateX( SimpleMath.Radians( -90.0 ) );
						Af.RotateZ( SimpleMath.Radians( 90 ) ); 
						Af.RotateX( SimpleMath.Radians( 180.0 ) );
						Af.RotateZ( SimpleMath.Radians( 180.0 ) );
						Af.RotateX( ObliqueTheta );
						Af.RotateZ( ObliquePhi );
						break;
				}

			}

		public Window2DAffine( Window2DAffine org ) {
			ObliqueTheta = org.ObliqueTheta;
			ObliquePhi = org.ObliquePhi;
			ZSign = org.ZSign;
			Af = new Affine( org.Af );
			}

		public Window2DAffine( Window2DAffine org, Vector decenter ) : this( org ) {
            Af.Shift( decenter );
			}
		
		public static Window2DAffine Default {
			// Each access returns a fresh instance, so changing it does not affect later reads of
			// Default.
			get { return new Window2DAffine( Window2D.XY ); }
			}
		

		}// Window2DAffine


	}
