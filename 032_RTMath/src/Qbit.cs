/*
 * Holds a three-valued logic bit as a signed int, where negative means False, zero Unknown and
 * positive True. And keeps the smaller non-zero state, Or keeps the larger, and Not flips the
 * sign. OrE and AndE overwrite the bit in place with those results, and the string methods print
 * the State enum name.
 */
using System;
using System.Diagnostics.Contracts;

namespace RTMath
{
	public class Qbit
	{
		private int state;

		public Qbit( int _state )
		{
			state = _state;
		}

		public Qbit( QbitState _state )
		{
			State = _state;
		}

		public Qbit( Qbit _copy )
		{
			state = _copy.state;
		}

		/// <summary>
		/// Reads by sign, so any negative int reads as False. The setter writes only -1, 0 or 1,
		/// and an undefined enum value becomes 0.
		/// </summary>
		public QbitState State {
			get {
				if (state < 0)
					return QbitState.False;
				if (state == 0)
					return QbitState.Unknown;

				return QbitState.True;
			}

			set {
				switch (value) {
				case QbitState.False:
					state = -1;
					break;
				case QbitState.Unknown:
					state = 0;
					break;
				case QbitState.True:
					state = 1;
					break;
				default:
					state = 0;
					break;
				}
			}
		}


		/// <summary>
		/// True and False both hold for Unknown, while the Strict checks match only exactly 1 or
		/// -1.
		/// </summary>
		public bool True {
			get { return StrictTrue || Unknown; }
		}

		public bool False {
			get { return StrictFalse || Unknown; }
		}

		public bool StrictTrue {
			get { return state == 1; }
		}

		public bool StrictFalse {
			get { return state == -1; }
		}

		public bool Unknown {
			get { return state == 0; }
		}

		public Qbit QTrue {
			get { return new Qbit( 1 ); }
		}

		public Qbit QFalse {
			get { return new Qbit( -1 ); }
		}

		public void OrE( bool val )
		{
			state = Or( this, val ).state;
		}

		public void AndE( bool val )
		{
			state = And( this, val ).state;
		}

		public static Qbit Not( Qbit q )
		{
			return new Qbit( -Math.Sign( q.state ) );
		}

		public static Qbit Max( Qbit ql, Qbit qr )
		{
			return new Qbit( Math.Max( ql.state, qr.state ) );
		}

		/// <summary>
		/// Unknown is ignored in favour of the other operand: states 0 and 1 give min 0, so max 1
		/// (True), while -1 and 0 give -1 (False).
		/// </summary>
		public static Qbit MinNZero( Qbit ql, Qbit qr )
		{
			int state = 0;

			state = Math.Min( ql.state, qr.state );
			if (state == 0)
				state = Math.Max( ql.state, qr.state );

			return new Qbit( state );
		}

		public static Qbit And( Qbit ql, Qbit qr )
		{
			return MinNZero( ql, qr );
		}

		public static Qbit And( Qbit ql, bool r )
		{
			// A false operand always gives False; a true one goes through MinNZero, so Unknown
			// becomes True.
			return (r == false) ? new Qbit( -1 ) : MinNZero( ql, new Qbit( 1 ) );
		}

		public static Qbit And( bool l, Qbit qr )
		{
			return And( qr, l );
		}

		public static Qbit Or( Qbit ql, Qbit qr )
		{
			return Max( ql, qr );
		}

		public static Qbit Or( Qbit ql, bool r )
		{
			return r ? new Qbit( 1 ) : new Qbit( ql );
		}

		public static Qbit Or( bool l, Qbit qr )
		{
			return Or( qr, l );
		}


		public static String GetPythonFormat()
		{
			return "{0}";
		}

		/// <summary>
		/// A null or empty name yields just the state, such as "True"; otherwise "x = True".
		/// </summary>
		public String PythonString( String varname = "" )
		{
			if (varname == null || varname == "")
				return Format( GetPythonFormat() );
			else
				return Format( varname + " = " + GetPythonFormat() );
		}

		public String Format( String format )
		{
			return String.Format( format, State );
		}

		public static String GetDefaultFormat()
		{
			return "{0}";
		}


		public override string ToString()
		{
			return Format( GetDefaultFormat() );
		}
	}
}
