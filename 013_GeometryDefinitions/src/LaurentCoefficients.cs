/*
 * Holds nine coefficients, A0 to A8, used through Material.DispersionLaurent. It stores the values
 * only and evaluates nothing.
 */
using System;

namespace GeometryDefinitions
{
    [Serializable]
    public class LaurentCoefficients
    {
        /// <summary>
        /// All coefficients default to zero, so the parameterless constructor yields an all-zero
        /// set.
        /// </summary>
        private double _A0 = 0.0;
        private double _A1 = 0.0;
        private double _A2 = 0.0;
        private double _A3 = 0.0;
        private double _A4 = 0.0;
        private double _A5 = 0.0;
        private double _A6 = 0.0;
        private double _A7 = 0.0;
        private double _A8 = 0.0;

        public LaurentCoefficients()
        {

        }

        /// <summary>
        /// Assigns through the properties, in argument order A0 to A8. Because every parameter has
        /// the same type, swapped arguments compile but change the coefficients.
        /// </summary>
        public LaurentCoefficients(double A0, double A1, double A2, double A3, double A4, double A5, double A6, double A7, double A8)
        {
            this.A0 = A0;
            this.A1 = A1;
            this.A2 = A2;
            this.A3 = A3;
            this.A4 = A4;
            this.A5 = A5;
            this.A6 = A6;
            this.A7 = A7;
            this.A8 = A8;
        }

        public double A0 { get { return _A0; } set { _A0 = value; } }
        public double A1 { get { return _A1; } set { _A1 = value; } }
        public double A2 { get { return _A2; } set { _A2 = value; } }
        public double A3 { get { return _A3; } set { _A3 = value; } }
        public double A4 { get { return _A4; } set { _A4 = value; } }
        public double A5 { get { return _A5; } set { _A5 = value; } }
        public double A6 { get { return _A6; } set { _A6 = value; } }
        public double A7 { get { return _A7; } set { _A7 = value; } }
        public double A8 { get { return _A8; } set { _A8 = value; } }
    }
}
