/*
 * Refractive-index models for a material: Sellmeier and Laurent each keep coefficients in public
 * fields and compute n from a wavelength in nanometres, divided by 1000 to micrometres before the
 * formula. Both return 1 when their leading coefficients are zero, so an unset model yields index
 * 1.
 */
using System;
using System.Media;
using System.Resources;
using System.Windows.Forms;
using System.Xml.Serialization;

using Inventor;

using ralneDex;

namespace OpticData
{
    [Serializable]
    public class Sellmeier
    {
        public double B1 = 0;
        public double B2 = 0;
        public double B3 = 0;
        public double C1 = 0;
        public double C2 = 0;
        public double C3 = 0;

        public Sellmeier()
        {
        }

        public Sellmeier(double B1, double B2, double B3, double C1, double C2, double C3)
        {
            this.B1 = B1;
            this.B2 = B2;
            this.B3 = B3;
            this.C1 = C1;
            this.C2 = C2;
            this.C3 = C3;
        }

        /// <summary>
        /// Three-term Sellmeier form n² = 1 + Σ Bᵢλ²/(λ² − Cᵢ). Example: B1 1, C1 0.01, others 0,
        /// at 500 nm: λ² = 0.25, n² = 1 + 0.25/0.24 ≈ 2.042, n ≈ 1.429. Terms with B and C both 0
        /// add nothing.
        /// </summary>
        public double GetRefIndex(double Wavelength)
        {
            if (B1 != 0 && C1 != 0)
            {
                double lambda = Wavelength / 1000;
                return Math.Sqrt(1 + (B1 * Math.Pow(lambda, 2)) / (Math.Pow(lambda, 2) - C1) + (B2 * Math.Pow(lambda, 2)) / (Math.Pow(lambda, 2) - C2) + (B3 * Math.Pow(lambda, 2)) / (Math.Pow(lambda, 2) - C3));
            }
            return 1;
        }
    }

    [Serializable]
    public class Laurent
    {
        public double A0 = 0;
        public double A1 = 0;
        public double A2 = 0;
        public double A3 = 0;
        public double A4 = 0;
        public double A5 = 0;
        public double A6 = 0;
        public double A7 = 0;
        public double A8 = 0;

        public bool bHikari = false;

        public Laurent()
        {
        }

        public Laurent(double A0, double A1, double A2, double A3, double A4, double A5, double A6 = 0, double A7 = 0, double A8 = 0, bool Hikari = false)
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
            bHikari = Hikari;
        }

        public double GetRefIndex(double Wavelength)
        {
            // A0 of zero marks the coefficients as unset.
            if (A0 != 0)
            {
                double lambda = Wavelength / 1000;
                if (bHikari)
                {
                //    n2(wl) = A0 + (A1 * wl^2) + (A2 * wl^4) + (A3 / wl^2) + (A4 / wl^4) + (A5 / wl^6) + (A6 /  wl^8) + (A7 / wl^10) + (A8 / wl^12)
                return Math.Sqrt(A0 + (A1 * (Math.Pow(lambda, 2))) + (A2 * (Math.Pow(lambda, 4))) + (A3 / (Math.Pow(lambda, 2))) + (A4 / (Math.Pow(lambda, 4))) + (A5 / (Math.Pow(lambda, 6))) + (A6 / (Math.Pow(lambda, 8))) + (A7 / (Math.Pow(lambda, 10))) + (A8 / (Math.Pow(lambda, 12))));
                }
                else
                {
                    // Here n² = A0 + A1λ² + A2λ⁻² + A3λ⁻⁴ + A4λ⁻⁶ + A5λ⁻⁸; A6 to A8 are used only
                    // in the bHikari branch. Example: A0 2, A2 0.01, others 0, at 500 nm gives n²
                    // = 2 + 0.01/0.25 = 2.04.
                    return Math.Sqrt(A0 + (A1 * (Math.Pow(lambda, 2))) + (A2 * (Math.Pow(lambda, -2))) + (A3 * (Math.Pow(lambda, -4))) + (A4 * (Math.Pow(lambda, -6))) + (A5 * (Math.Pow(lambda, -8))));
                }
            }
            return 1;
        }
    }
}
