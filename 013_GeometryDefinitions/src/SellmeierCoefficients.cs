/*
 * Holds the six Sellmeier coefficients, B1 to B3 and C1 to C3, used through
 * Material.DispersionSellmeier. The values are only stored and all default to zero.
 */
using System;

namespace GeometryDefinitions
{
    [Serializable]
    public class SellmeierCoefficients
    {
        private double _B1 = 0.0;
        private double _B2 = 0.0;
        private double _B3 = 0.0;
        private double _C1 = 0.0;
        private double _C2 = 0.0;
        private double _C3 = 0.0;

        public SellmeierCoefficients()
        {

        }

        /// <summary>
        /// Parameters come as all B values and then all C values, not as B1, C1 pairs. Each value
        /// is assigned through its property.
        /// </summary>
        public SellmeierCoefficients(double B1, double B2, double B3, double C1, double C2, double C3)
        {
            this.B1 = B1;
            this.B2 = B2;
            this.B3 = B3;
            this.C1 = C1;
            this.C2 = C2;
            this.C3 = C3;
        }

        public double B1 { get { return _B1; } set { _B1 = value; } }
        public double B2 { get { return _B2; } set { _B2 = value; } }
        public double B3 { get { return _B3; } set { _B3 = value; } }
        public double C1 { get { return _C1; } set { _C1 = value; } }
        public double C2 { get { return _C2; } set { _C2 = value; } }
        public double C3 { get { return _C3; } set { _C3 = value; } }
    }
}
