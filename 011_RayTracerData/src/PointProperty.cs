/*
 * Pairs a point with one or more property values and folds them into an accumulated pixel value.
 * Get evaluates a caller-supplied function on the point, values, coefficients and pixel size. It
 * then merges the result into an existing value by the chosen output rule, where zero or less
 * counts as empty. The remaining methods format the point and values as text, in a default form or
 * a Python dict form.
 */
using System;
using RTMath;

namespace RayTracerData
{
    public class PointProperty
    {
        Vector point;
        double[] propertyValues;

        public PointProperty(Vector _point, double _propertyValue)
        {
            point = new Vector(_point);
            propertyValues = new double[1];
            propertyValues[0] = _propertyValue;
        }

        public PointProperty(Vector _point, params double[] _propertyValues)
        {
            point = new Vector(_point);
            propertyValues = new double[_propertyValues.Length];
            // Values are copied element by element, so later changes to the caller's array do not
            // reach this object.
            for (int i = 0; i < _propertyValues.Length; i++)
                propertyValues[i] = _propertyValues[i];
        }

        public Vector Point
        {
            get { return point; }
        }

        public int PropertyCount
        {
            get { return propertyValues.Length; }
        }

        public double PropertyValue(int i)
        {
            return propertyValues[i];
        }

        /// <summary>
        /// Returns the stored array itself, so writes through it change this object.
        /// </summary>
        public double[] PropertyValues
        {
            get { return propertyValues; }
        }

        public double Get(double existingValueProperty, double pixelSize, Func<Vector, double[], double[], double, double> propertyFunction, double[] coefficients, PointPropertyOutputFunctionType outFunctionType)
        {
            double val = propertyFunction(point, propertyValues, coefficients, pixelSize);
            switch (outFunctionType)
            {
                case PointPropertyOutputFunctionType.Sum:
                    return existingValueProperty + val;
                // Counts only positive results: existing 2 with val 0.5 gives 3, while val 0
                // leaves 2.
                case PointPropertyOutputFunctionType.Count:
                    if (val <= 0.0) return existingValueProperty;
                    return existingValueProperty + 1.0;
                case PointPropertyOutputFunctionType.NotEmpty:
                    if (val <= 0.0) return existingValueProperty;
                    return 1.0;
                case PointPropertyOutputFunctionType.OnlyFirst:
                    // Keeps any positive existing value; otherwise it takes val, even when val is
                    // zero or negative.
                    if (existingValueProperty > 0.0) return existingValueProperty;
                    return val;
                case PointPropertyOutputFunctionType.OnlyLast:
                    if (val <= 0.0) return existingValueProperty;
                    else return val;
                case PointPropertyOutputFunctionType.Min:
                    // Min only replaces when val is positive and strictly smaller than the
                    // existing value. An empty existing value of zero or less is replaced by any
                    // positive val.
                    if (val <= 0.0 || (existingValueProperty > 0.0 && val >= existingValueProperty)) return existingValueProperty;
                    else return val;
                case PointPropertyOutputFunctionType.Max:
                    // A positive val at least as large as the existing one replaces it. Existing 3
                    // with val 4 gives 4; with val 2 it stays 3.
                    if (val <= 0.0 || val < existingValueProperty)
                        return existingValueProperty;
                    else
                        return val;
            }
            // Reached only for an output type that is not listed above.
            return -1.0;
        }

        public static double[] Coefficients(params double[] coeffs)
        {
            return coeffs;
        }

        public static string GetPythonFormat()
        {
            // Doubled braces are literal braces in string.Format, so this renders as a dict with
            // the keys p and w.
            return "{{\"p\" : {0}, \"w\" : [{1}]}}";
        }

        public string PythonString(string varname = "")
        {
            if (varname == null || varname == "")
                return Format(GetPythonFormat(), Vector.GetPythonFormat());
            else
                return varname + " = " + Format(GetPythonFormat(), Vector.GetPythonFormat());
        }

        public static string GetDefaultFormat()
        {
            return "P = {0}, W = [{1}]";
        }

        public string Format()
        {
            return Format(GetDefaultFormat(), Vector.GetDefaultFormat());
        }

        public string Format(string format, string vecFormat)
        {
            string pval = "";
            // Needs at least one value: with an empty array the last index is -1, and the read
            // after the loop throws.
            for (int i = 0; i < propertyValues.Length - 1; i++)
                pval += SFormat.Format(propertyValues[i], "0.000000") + ", ";
            pval += SFormat.Format(propertyValues[propertyValues.Length - 1], "0.000000");
            return string.Format(format, point.Format(vecFormat), pval);
        }

        public override string ToString()
        {
            return Format(GetDefaultFormat(), Vector.GetDefaultFormat());
        }
    }
}
