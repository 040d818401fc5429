/*
 * Declares enumerations for parametrisation choices, Runge-Kutta and Newton iteration states, a
 * three-valued state, planes and axis coordinates; several members are aliases that share another
 * member's underlying value.
 */
namespace RTMath {
	public enum Parametrisation {
		DirectionCosines = 0,
		StereographicCoordinates = 1,
		PolarCoordinates = 2,
		Position = 3,
		PARAM_PARALLELPIPED = DirectionCosines,
		PARAM_ASIMUTH_ZENIT = StereographicCoordinates,
		PARAM_MERIDIAN_EQUATORIAL = PolarCoordinates
		}

	public enum RungeKuttaStatus {
		START = 0,
		DONE = 1,
		SUBSTEP = 2,
		STEP = 3
		}

	public enum NewtonStatus {
		DONE = 1,
		STEP = 2
		}
	
	public enum QbitState {
		/// <summary>
		/// False and True are negatives of each other, with Unknown as zero.
		/// </summary>
		False = -1,
		True = 1,
		Unknown = 0
		}

	public enum Plane_Specs {
		XY = 0,
		YZ = 1, 
		XZ = 2,
		xy = XY,
		psZX = XZ
		}
	// component or axis-coordinate
	public enum Coordinate {
		X = 0,
		Y = 1,
		Z = 2,
		coordA = X,
		coordB = Y,
		coordC = Z
		}
	}
