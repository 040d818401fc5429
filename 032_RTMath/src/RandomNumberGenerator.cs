/*
 * Extends System.Random so that the generator type chosen at construction selects the source of
 * NextDouble, which GetRandomDouble then scales into a range.
 */
using System;

namespace RTMath {

	public enum RandomGeneratorType {
		MATHLIBRARY = 0,
		OTHER = 1
		}

	public class RandomNumberGenerator : Random {	
		RandomGeneratorType type;
		
		public RandomNumberGenerator( RandomGeneratorType _type = RandomGeneratorType.MATHLIBRARY ) : base() {
			this.type = _type;
			}
						
        public override double NextDouble() {
			switch( type ) {		
				case RandomGeneratorType.MATHLIBRARY: 
					return base.NextDouble();
					
				// Any type other than MATHLIBRARY throws here.
				default: throw new NotImplementedException("Unknown Random Number generator type " + type );
				}
			}
					
		public double GetRandomDouble( double r_min = 0.0, double r_max = 1.0 ) {
			// Linear map: with r_min 2 and r_max 5, a draw of 0.5 gives 2 + 3*0.5 = 3.5.
			return( r_min + (r_max-r_min)*NextDouble() );
			}
	       
		}
	}
