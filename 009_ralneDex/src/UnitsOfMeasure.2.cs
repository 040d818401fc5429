/*
 * Defines six length units, each with German or enum-name display text and a short symbol, plus a
 * conversion between any two of them. ConvertUnit picks a branch by input unit, then by output
 * unit, and scales by exact definitions: 25.4 mm per inch, 12 inches per foot and 3 feet per yard.
 * Each helper falls back for enum values outside the six members. The German display text and the
 * short symbol become an empty string, and the conversion returns the value unchanged.
 */
using System;

namespace ralneDex
{
    /// <summary>
    /// Input unit class describing in and output
    /// 
    /// </summary>
    public static class UnitsOfMeasure
    {
        /// <summary>
        /// Basic length unit enumeration
        /// see: http://en.wikipedia.org/wiki/Units_of_length
        /// </summary>
        [Serializable]
        public enum LengthUnit
        {
            /// <summary>
            /// Explicit numbers fix the integer behind each name, so reordering members or
            /// inserting a new one does not shift existing values.
            /// </summary>
            Millimeter = 0,
            Centimeter = 1,
            Meter = 2,
            Inch = 3,
            Foot = 4,
            Yard = 5,
        }

        /// <summary>
        /// Returns the localized name of the length unit
        /// </summary>
        /// <param name="lengthUnit"></param>
        /// <returns></returns>
        public static string ToLocalizedString(this LengthUnit lengthUnit)
        {
            //detect if language is set to German
            if (FX64_Utility.Language == "Deutsch")
            {
                // Translated names are returned only when FX64_Utility.Language is exactly
                // "Deutsch"; any other value, including null, falls through to the enum name.
                switch (lengthUnit)
                {
                    case LengthUnit.Millimeter:
                        return "Millimeter";
                    case LengthUnit.Centimeter:
                        return "Zentimeter";
                    case LengthUnit.Meter:
                        return "Meter";
                    case LengthUnit.Inch:
                        return "Zoll";
                    case LengthUnit.Foot:
                        return "Fuß";
                    case LengthUnit.Yard:
                        return "Yard";
                }
            }
            else
            {
                // Enum.ToString gives the member name, e.g. "Centimeter"; an undefined value such
                // as (LengthUnit)6 yields "6".
                return lengthUnit.ToString();
            }
            // Reached only from the German branch when the unit matches none of the six cases,
            // e.g. (LengthUnit)6.
            return "";
        }

        /// <summary>
        /// Symbols are not localized; Inch yields "inch" rather than a short symbol, and any
        /// undefined value yields an empty string.
        /// </summary>
        public static string ToShortString(this LengthUnit lengthUnit)
        {
            switch (lengthUnit)
            {
                case LengthUnit.Millimeter:
                    return "mm";
                case LengthUnit.Centimeter:
                    return "cm";
                case LengthUnit.Meter:
                    return "m";
                case LengthUnit.Inch:
                    return "inch";
                case LengthUnit.Foot:
                    return "ft";
                case LengthUnit.Yard:
                    return "yd";
                default:
                    return "";
            }
        }


        /// <summary>
        /// Conversio of all length units for basic unit
        /// </summary>
        /// <param name="inputValue">Value to be converted</param>
        /// <param name="inputLengthUnit">input length unit of value</param>
        /// <param name="outputLengthUnit">unit to convert inputValue</param>
        /// <returns></returns>
        public static double ConvertUnit(this double inputValue, UnitsOfMeasure.LengthUnit inputLengthUnit, UnitsOfMeasure.LengthUnit outputLengthUnit)
        {
            // The outer switch selects the input unit and the inner switch the output unit;
            // same-unit pairs return the value untouched, so no rounding is added.
            switch (inputLengthUnit)
            {
                case UnitsOfMeasure.LengthUnit.Millimeter:
                    switch (outputLengthUnit)
                    {
                        case UnitsOfMeasure.LengthUnit.Millimeter:
                            return inputValue;
                        case UnitsOfMeasure.LengthUnit.Centimeter:
                            return inputValue / 10.0;
                        case UnitsOfMeasure.LengthUnit.Meter:
                            return inputValue / 1000.0;
                        case UnitsOfMeasure.LengthUnit.Inch:
                            // Millimeter divisors are the target unit's length in millimeters,
                            // e.g. 100 mm becomes 100 / 25.4 ≈ 3.937 inches, and 914.4 = 3 × 304.8
                            // = 36 × 25.4.
                            return inputValue / 25.4;
                        case UnitsOfMeasure.LengthUnit.Foot:
                            return inputValue / 304.8;
                        case UnitsOfMeasure.LengthUnit.Yard:
                            return inputValue / 914.4;
                    }
                    // Reached only when the output unit is not one of the six; control then goes
                    // to the final return.
                    break;
                case UnitsOfMeasure.LengthUnit.Centimeter:
                    switch (outputLengthUnit)
                    {
                        case UnitsOfMeasure.LengthUnit.Millimeter:
                            return inputValue * 10.0;
                        case UnitsOfMeasure.LengthUnit.Centimeter:
                            return inputValue;
                        case UnitsOfMeasure.LengthUnit.Meter:
                            return inputValue / 100.0;
                        case UnitsOfMeasure.LengthUnit.Inch:
                            return inputValue / 2.54;
                        case UnitsOfMeasure.LengthUnit.Foot:
                            return inputValue / 30.48;
                        case UnitsOfMeasure.LengthUnit.Yard:
                            return inputValue / 91.44;
                    }
                    break;
                case UnitsOfMeasure.LengthUnit.Meter:
                    switch (outputLengthUnit)
                    {
                        case UnitsOfMeasure.LengthUnit.Millimeter:
                            return inputValue * 1000.0;
                        case UnitsOfMeasure.LengthUnit.Centimeter:
                            return inputValue * 100.0;
                        case UnitsOfMeasure.LengthUnit.Meter:
                            return inputValue;
                        case UnitsOfMeasure.LengthUnit.Inch:
                            // Meter to imperial divides by the target unit's length in meters,
                            // e.g. 1 m / 0.9144 ≈ 1.0936 yards.
                            return inputValue / 0.0254;
                        case UnitsOfMeasure.LengthUnit.Foot:
                            return inputValue / 0.3048;
                        case UnitsOfMeasure.LengthUnit.Yard:
                            return inputValue / 0.9144;
                    }
                    break;
                case UnitsOfMeasure.LengthUnit.Inch:
                    switch (outputLengthUnit)
                    {
                        case UnitsOfMeasure.LengthUnit.Millimeter:
                            return inputValue * 25.4;
                        case UnitsOfMeasure.LengthUnit.Centimeter:
                            return inputValue * 2.54;
                        case UnitsOfMeasure.LengthUnit.Meter:
                            return inputValue * 0.0254;
                        case UnitsOfMeasure.LengthUnit.Inch:
                            return inputValue;
                        case UnitsOfMeasure.LengthUnit.Foot:
                            // Imperial-to-imperial steps use whole-number ratios: 24 inches / 12 =
                            // 2 feet and 24 inches / 36 ≈ 0.667 yards.
                            return inputValue / 12;
                        case UnitsOfMeasure.LengthUnit.Yard:
                            return inputValue / 36;
                    }
                    break;
                case UnitsOfMeasure.LengthUnit.Foot:
                    switch (outputLengthUnit)
                    {
                        case UnitsOfMeasure.LengthUnit.Millimeter:
                            return inputValue * 304.8;
                        case UnitsOfMeasure.LengthUnit.Centimeter:
                            return inputValue * 30.48;
                        case UnitsOfMeasure.LengthUnit.Meter:
                            return inputValue * 0.3048;
                        case UnitsOfMeasure.LengthUnit.Inch:
                            return inputValue * 12;
                        case UnitsOfMeasure.LengthUnit.Foot:
                            return inputValue;
                        case UnitsOfMeasure.LengthUnit.Yard:
                            // For example, 9 feet / 3 = 3 yards.
                            return inputValue / 3;
                    }
                    break;
                case UnitsOfMeasure.LengthUnit.Yard:
                    switch (outputLengthUnit)
                    {
                        case UnitsOfMeasure.LengthUnit.Millimeter:
                            return inputValue * 914.4;
                        case UnitsOfMeasure.LengthUnit.Centimeter:
                            return inputValue * 91.44;
                        case UnitsOfMeasure.LengthUnit.Meter:
                            // 5 yards × 0.9144 = 4.572 meters, the inverse of the Meter-to-Yard
                            // division.
                            return inputValue * 0.9144;
                        case UnitsOfMeasure.LengthUnit.Inch:
                            return inputValue * 36;
                        case UnitsOfMeasure.LengthUnit.Foot:
                            return inputValue * 3;
                        case UnitsOfMeasure.LengthUnit.Yard:
                            return inputValue;
                    }
                    break;
            }


            // Fallback for an input unit outside the six members, or for an undefined output unit
            // after a break. The value is returned unconverted, so a call with an invalid unit
            // cannot be told apart from a same-unit call.
            return inputValue;
        }
    }

}
