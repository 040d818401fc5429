/*
 * Models a planar aperture (none, rectangle, ellipse or hexagon) from half-sizes, a fractional
 * central obscuration and a decenter. It answers whether a point passes, what its open area is,
 * and what its bounding box is. IsInside shifts and scales the point into unit coordinates and
 * tests the shape through CheckAperture, once for the outer edge and once for the obscuring hole.
 * Every text output goes through Format, so format strings select fields by index: {0} type, {1}
 * {2} size, {3} obscuration, {4} {5} decenter.
 */
using System;

namespace RayTracerData
{
	/// <summary>
	/// Aperture
	/// </summary>
	public class Aperture
	{
		private double ap_x;
		private double ap_y;
		private double obscuration;
		private double decenter_x;
		private double decenter_y;
		private ApertureType type;

		public Aperture(ApertureType _type = ApertureType.NONE, double _ap_x = 0.0, double _ap_y = 0.0, double _obscuration = 0.0, double _decenter_x = 0.0, double _decenter_y = 0.0)
		{
			type = _type;
			ap_x = _ap_x;
			ap_y = _ap_y;
			obscuration = _obscuration;
			decenter_x = _decenter_x;
			decenter_y = _decenter_y;
		}
    
		public Aperture(Aperture ap)
    {
      Set(ap);
    }

    public void Set(Aperture ap)
    {
      type = ap.type;
      ap_x = ap.ap_x;
      ap_y = ap.ap_y;
      obscuration = ap.obscuration;
      decenter_x = ap.decenter_x;
      decenter_y = ap.decenter_y;
    }

    public ApertureType Type { get { return type; } }
    public double AX { get { return ap_x; } }
    public double AY { get { return ap_y; } }
    public double DX { get { return decenter_x; } }
    public double DY { get { return decenter_y; } }
    public double Obscuration { get { return obscuration; } }

    /// <summary>
    /// Returns the open area of the aperture.
    /// </summary>
    /// <returns>The area.</returns>
    public double Area
    {
      get
      {
        // a = 1 - obscuration², the share left after removing the same shape scaled by the
        // obscuration; for example, 0.5 leaves 0.75. NONE falls to the default and throws.
        double a = (1.0 - obscuration) * (1 + obscuration);
        switch (type)
        {
          // Rectangular
          case ApertureType.RECTANGLE: return 4 * a * ap_x * ap_y;

          // Elliptical
          case ApertureType.ELLIPSE: return Math.PI * a * ap_x * ap_y;

          // Hexagonal aperture, pointy side first
          case ApertureType.HEXAGON: return 3 * Math.Sqrt(0.75) * a * ap_x * ap_y;
          default: throw new NotImplementedException("Unknown aperture type");
        }
      }
    }

		public bool IsInside(double x, double y)
		{
			if (type == ApertureType.NONE)
				return true;
			
      else if (ap_x * ap_y == 0.0)		// input ok ?
				return false;
			
      else
			{
				// Abs folds the point into the first quadrant, since every shape is symmetric in
				// both axes. For example, with ap_x = 2, decenter_x = 1 and x = 4, x0 = 1.5, which
				// lies outside.
				double x0 = Math.Abs( (x - decenter_x)/ap_x );
				double y0 = Math.Abs( (y - decenter_y)/ap_y );
				
				bool inapera = CheckAperture(x0,y0);			// is outside ?
				
				if (!inapera) 
					return false;
				
				else			// of inside, then check for obscurations
				{
					if ( obscuration > 0 )	// is there an obscuration ?
					{
						// if obscuration, then too, if inside of obscuration
						inapera = !(CheckAperture(x0/obscuration,y0/obscuration));
					}
					
					return inapera;
				}
			}
		}
		
    private bool CheckAperture(double x, double y)
    {
      switch (type)
      {
        // This is a unit hexagon with vertices at y = ±1 and flat sides at x = √3/2. Strict
        // comparisons exclude its boundary, while the rectangle and ellipse include theirs.
        case ApertureType.HEXAGON:
          double tr3 = Math.Sqrt(3.0);
          // Along the sloped edge y = 1 - x/√3, x = √3/2 gives y = 0.5, which meets the flat side.
          return (x < 0.5*tr3 && y < 1.0-x/tr3);
        
        case ApertureType.RECTANGLE:
          return (x <= 1.0 && y <= 1.0);

        case ApertureType.ELLIPSE:
          return (x*x + y*y) <= 1.0;

        default:
          return false;
      }
    }

    public static int SizeOf() { return 44; }

		/// <summary>
		/// Overwrites the fields of the given object in place and returns SizeOf.
		/// </summary>
		public int Copy(ref Aperture to)
		{
			to.ap_x = ap_x;
			to.ap_y = ap_y;
			to.obscuration = obscuration;
			to.decenter_x = decenter_x;
			to.decenter_y = decenter_y;
			to.type = type;
			return Aperture.SizeOf();
		}

		public Box GetLocalExtents()
    {
      switch (type)
      {
        case ApertureType.HEXAGON:
          // The x extent is ap_x·√3/2 to match the flat sides tested in CheckAperture.
          return new Box(new RTMath.Vector(-ap_x*Math.Sqrt(3.0)/2.0 + decenter_x, -ap_y + decenter_y, 0.0),
                         new RTMath.Vector(ap_x*Math.Sqrt(3.0)/2.0 + decenter_x, ap_y + decenter_y, 0.0), true);
        
        case ApertureType.RECTANGLE:
          return new Box(new RTMath.Vector(-ap_x + decenter_x, -ap_y + decenter_y, 0.0),
                         new RTMath.Vector(ap_x + decenter_x, ap_y + decenter_y, 0.0), true);
        
        case ApertureType.ELLIPSE:
          return new Box(new RTMath.Vector(-ap_x + decenter_x, -ap_y + decenter_y, 0.0),
                         new RTMath.Vector(ap_x + decenter_x, ap_y + decenter_y, 0.0), true);

        default:
          // NONE has no extent and gets a default Box.
          return new Box();
      }
    }

		public string GetASAPFormat()
		{	
      switch (type)
      {
        // The hexagon string omits {2}, so only ap_x is written as the size.
        case ApertureType.HEXAGON: return "HEXAGONAL {1} {3} {4} {5}";
        case ApertureType.ELLIPSE: return "ELLIPSE {1} {2} {3} {4} {5}";
        case ApertureType.RECTANGLE: return "RECTANGLE {1} {2} {3} {4} {5}";
        // NONE yields an empty format, so ASAPString returns an empty string.
        default: return "";
      }
		}

    public string ASAPString()
    {
      return Format(GetASAPFormat());
    }

		public static string GetPythonFormat()
		{
			// Doubled braces are literal braces in String.Format.
			return "{{\"type\": '{0}', \"size\": ({1}, {2}), \"obscuration\": {3}, \"decenter\": ({4}, {5})}}";
		}

		public string PythonString(string varname = "")
		{
			// A null or empty name yields the bare dictionary without an assignment.
			if (varname == null || varname == "")
				return Format(GetPythonFormat());
			else
				return Format(varname + " = " + GetPythonFormat());
		}
		
    public string Format(string format)
    {
			return String.Format(format, type.ToString(),
				                 RTMath.SFormat.Format(ap_x, "0.000000"),
                         RTMath.SFormat.Format(ap_y, "0.000000"),
                         RTMath.SFormat.Format(obscuration, "0.000000"),
                         RTMath.SFormat.Format(decenter_x, "0.000000"),
                         RTMath.SFormat.Format(decenter_y, "0.000000"));
    }

    public static string GetDefaultFormat() { return "{0}, Size: ({1}, {2}), Obscuration: {3}, Decenter: ({4}, {5})"; }

    public override string ToString()
    {
      return Format(GetDefaultFormat());
    }
  }
}
