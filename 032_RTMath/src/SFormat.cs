/*
 * Formats doubles with the invariant culture, so output uses a dot decimal separator whatever the
 * machine's locale. It also builds one- and two-dimensional table strings from caller-supplied
 * opening, separator and closing text.
 */
using System.Globalization;

namespace RTMath {
	public static class SFormat {
	
	    public static string FormatDouble( double value, string format ) {
			double v = value;
			
			return v.ToString( format, CultureInfo.InvariantCulture );
	    }

	
		public static string Format( double value, string format = "0.000000" ) {
			return FormatDouble( value, format );
			}

		public static string FormatE( double value, string format = "0.0000E+00" ) {
			return FormatDouble( value, format );
			}
		
		// opening: "new double[] {"
		// closing: "}"
		// separator: ","
		public static string FormatTable1D( double[] table, int xlen, string itemFormat, string opening, string closing, string separator ) {
			string ret = opening;
			// Every item but the last is followed by the separator, and the last gets the closing
			// text, so no trailing separator appears. xlen must be at least 1, or table[-1] is
			// read.
			for( int i = 0; i < xlen - 1; i++ ) 
				ret = ret + FormatDouble( table[i], itemFormat ) + separator;
			
			ret = ret + FormatDouble( table[xlen-1], itemFormat ) + closing;
		
			return ret;
			}
		
		// opening: "new double[,] {"
		// closing: "}"
		// separator: ","
		// rowOpening: "{"
		// rowClosing: "}"
		// rowSeparator: ","
		public static string FormatTable2D( double[,] table, int ylen, int xlen, string itemFormat, string opening, string closing, string separator, string rowOpening, string rowClosing, string rowSeparator, bool closeFirstRows ) {
			
			string ret = opening;
			for( int i = 0; i < ylen - 1; i++ ) {
				// The first row gets its row opening only when closeFirstRows is true; later rows
				// always get it.
				if( closeFirstRows | (i > 0) ) ret += rowOpening;
				
				for( int j = 0; j < xlen - 1; j++ ) {
					ret = ret + FormatDouble( table[i,j], itemFormat ) + separator;	
					}
				ret = ret + FormatDouble( table[i,xlen-1], itemFormat ) + rowClosing + rowSeparator;
				}
			
			// The last row is written on its own so it gets no row separator, and its row closing
			// is added only when closeFirstRows is true. Example: a 2x2 table {1,2;3,4} with
			// format "0", all brackets "{" "}", commas and closeFirstRows false gives
			// "{1,2},{3,4}", where the outer brackets also serve as the first and last row
			// brackets.
			ret += rowOpening;
			for( int j = 0; j < xlen - 1; j++ ) {
				ret = ret + FormatDouble( table[ylen-1,j], itemFormat ) + separator;	
				}
			ret += FormatDouble( table[ylen-1,xlen-1], itemFormat );
			if( closeFirstRows ) ret += rowClosing;
			return  ret + closing;
			}
		
		}

	}
