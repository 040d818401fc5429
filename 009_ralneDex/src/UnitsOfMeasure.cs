/*
 * Defines six length units and extension methods for them: a display name chosen by
 * FX64_Utility.Language, a short unit symbol, and a conversion of a double between any two units.
 * The conversion uses a nested switch with a fixed factor for each of the 36 unit pairs. An
 * integer cast to LengthUnit outside the six members produces an empty string from the text
 * methods and an unchanged value from the conversion.
 */
using System;

namespace ralneDex
{
    public static class UnitsOfMeasure
    {
        /// <summary>
        /// Members take the implicit values 0 to 5 in the order listed, so reordering or inserting
        /// a unit changes what any value already stored as an integer means.
        /// </summary>
        [Serializable]
        public enum LengthUnit
        {
            Millimeter,
            Centimeter,
            Meter,
            Inch,
            Foot,
            Yard
        }

        public static string ToLocalizedString(this LengthUnit lengthUnit)
        {
            // The comparison is exact and case-sensitive; any other language value, including
            // null, takes the else branch.
            if (FX64_Utility.Language == "Deutsch") {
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
            } else {
                // Outside German, the display name is the enum member's own name, for example
                // "Foot".
                return lengthUnit.ToString();
            }

            // Reached only in the German branch, when the value is not one of the six members, for
            // example (LengthUnit)6.
            return "";
        }

        /// <summary>
        /// The symbol does not depend on the language setting; Inch gives "inch" rather than "in".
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
            }

            // An undefined enum value has no symbol and yields an empty string.
            return "";
        }

        /// <summary>
        /// Uses the exact definitions 1 inch = 25.4 mm, 1 foot = 12 inches = 304.8 mm and 1 yard =
        /// 3 feet = 914.4 mm. For example, 50.8 Millimeter to Inch gives 50.8 / 25.4 = 2, and 2
        /// Yard to Foot gives 2 * 3 = 6.
        /// </summary>
        public static double ConvertUnit(this double inputValue, LengthUnit inputLengthUnit, LengthUnit outputLengthUnit)
        {
            // The outer switch picks the source unit and the inner one picks the target, so each
            // valid pair returns directly; a same-unit pair returns the input unchanged.
            switch (inputLengthUnit)
            {
                case LengthUnit.Millimeter:
                    switch (outputLengthUnit)
                    {
                        case LengthUnit.Millimeter:
                            return inputValue;
                        case LengthUnit.Centimeter:
                            return inputValue / 10;
                        case LengthUnit.Meter:
                            return inputValue / 1000;
                        case LengthUnit.Inch:
                            // Divides by the metric size of the target unit rather than
                            // multiplying by a rounded reciprocal, which keeps the exact
                            // definition; 254 mm gives 10 inches.
                            return inputValue / 25.4;
                        case LengthUnit.Foot:
                            return inputValue / 304.8;
                        case LengthUnit.Yard:
                            return inputValue / 914.4;
                    }
                    // Each break is reached only when the target is not a defined unit, and
                    // control then falls to the final return.
                    break;

                case LengthUnit.Centimeter:
                    switch (outputLengthUnit) {
                        case LengthUnit.Millimeter:
                            return inputValue * 10;
                        case LengthUnit.Centimeter:
                            return inputValue;
                        case LengthUnit.Meter:
                            return inputValue / 100;
                        case LengthUnit.Inch:
                            return inputValue / 2.54;
                        case LengthUnit.Foot:
                            return inputValue / 30.48;
                        case LengthUnit.Yard:
                            return inputValue / 91.44;
                    }
                    break;

                case LengthUnit.Meter:
                    switch (outputLengthUnit)
                    {
                        case LengthUnit.Millimeter:
                            return inputValue * 1000;
                        case LengthUnit.Centimeter:
                            return inputValue * 100;
                        case LengthUnit.Meter:
                            return inputValue;
                        case LengthUnit.Inch:
                            // Dividing by 0.0254 gives 1 m = about 39.37 inches; because of
                            // floating point, results from different source units can differ in
                            // the last digits, so compare them with WithinTolerance.
                            return inputValue / 0.0254;
                        case LengthUnit.Foot:
                            return inputValue / 0.3048;
                        case LengthUnit.Yard:
                            return inputValue / 0.9144;
                    }
                    break;

                case LengthUnit.Inch:
                    switch (outputLengthUnit)
                    {
                        case LengthUnit.Millimeter:
                            return inputValue * 25.4;
                        case LengthUnit.Centimeter:
                            return inputValue * 2.54;
                        case LengthUnit.Meter:
                            return inputValue * 0.0254;
                        case LengthUnit.Inch:
                            return inputValue;
                        case LengthUnit.Foot:
                            // 12 inches make a foot and 36 make a yard, so 24 inches gives 2 feet.
                            return inputValue / 12;
                        case LengthUnit.Yard:
                            return inputValue / 36;
                    }
                    break;

                case LengthUnit.Foot:
                    switch (outputLengthUnit)
                    {
                        case LengthUnit.Millimeter:
                            return inputValue * 304.8;
                        case LengthUnit.Centimeter:
                            return inputValue * 30.48;
                        case LengthUnit.Meter:
                            return inputValue * 0.3048;
                        case LengthUnit.Inch:
                            return inputValue * 12;
                        case LengthUnit.Foot:
                            return inputValue;
                        case LengthUnit.Yard:
                            // 3 feet make a yard, so 9 feet gives 3 yards.
                            return inputValue / 3;
                    }
                    break;

                case LengthUnit.Yard:
                    switch (outputLengthUnit)
                    {
                        case LengthUnit.Millimeter:
                            return inputValue * 914.4;
                        case LengthUnit.Centimeter:
                            return inputValue * 91.44;
                        case LengthUnit.Meter:
                            return inputValue * 0.9144;
                        case LengthUnit.Inch:
                            return inputValue * 36;
                        case LengthUnit.Foot:
                            return inputValue * 3;
                        case LengthUnit.Yard:
                            return inputValue;
                    }
                    break;
            }

            // Reached when either unit is undefined; the value comes back unconverted and no
            // exception is thrown.
            return inputValue;
        }
    }
}
