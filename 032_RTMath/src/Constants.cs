/*
 * Holds shared compile-time tolerance constants and one large value named INF, so other code can
 * refer to them by name.
 */
namespace RTMath {
	public static class Constants {	
			
		public const double ABS_EPS = 1.0e-14;
		public const double TAU_EPS = 1.0e-10;
		public const double QS_EPS = 1.0e-13;
		public const double DIST_EPS = 1.0e-10;
		public const double INF = 1.0e+20;
		public const double RES_EPS = 1.0e-7;
		public const double EPS_PIXEL = 0.5;
		public const double EPS_RAYEQ = 0.005;
		}
	}
