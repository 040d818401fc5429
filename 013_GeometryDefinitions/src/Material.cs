/*
 * Describes an optical material by name and refractive index Nd, with optional Sellmeier or
 * Laurent dispersion coefficients, a list of refractive indices and an absorbing flag.
 */
using System;
using System.Collections.Generic;

namespace GeometryDefinitions
{
    [Serializable]
    public class Material
    {

        /// <summary>
        /// A new Material defaults to Nd 1.51 and the name F2. The dispersion objects and the index
        /// list default to null.
        /// </summary>
        private double _nd = 1.51;
        private string _materialName = "F2";

        private SellmeierCoefficients _dispersionSellmeier = null;
        private LaurentCoefficients _dispersionLaurent = null;
        private List<double> _refIndices = null;



        public Material()
        {
        }

        public SellmeierCoefficients DispersionSellmeier { get { return _dispersionSellmeier; } set { _dispersionSellmeier = value; } }
        public LaurentCoefficients DispersionLaurent { get { return _dispersionLaurent; } set { _dispersionLaurent = value; } }
        public List<double> RefIndices { get { return _refIndices; } set { _refIndices = value; } }
        public double Nd { get { return _nd; } set { _nd = value; } }
        public string MaterialName { get { return _materialName; } set { _materialName = value; } }
        /// <summary>The material absorbs what enters it (a cladding): rays that pass into it end there.</summary>
        public bool Absorbing { get; set; }

        /// <summary>
        /// Calls ToString on MaterialName, so a null name throws NullReferenceException instead of
        /// returning null.
        /// </summary>
        public override string ToString()
        {
            return MaterialName.ToString();
        }
    }
}
