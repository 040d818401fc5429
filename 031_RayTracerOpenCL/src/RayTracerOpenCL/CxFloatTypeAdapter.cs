/*
 * Converts numbers, arrays and rays between double precision and a working type picked by the
 * generic parameters, so data can be held in double form and converted at the boundary.
 * CxFloatTypeAdapter_Float builds new arrays by casting each element, while
 * CxFloatTypeAdapter_Double hands back the very values and arrays it was given.
 * OclDetectorAllocationException derives from OclMemoryAllocationException, so a handler for the
 * latter also catches it.
 */
using System;
using System.Linq;

namespace RayTracerOpenCL
{
    public class OclMemoryAllocationException : System.Exception
    {
        public OclMemoryAllocationException() : base() { }
    }

    public class OclDetectorAllocationException : OclMemoryAllocationException
    {
        public OclDetectorAllocationException() : base() {  }
    }


    /// <summary>
    /// Contract for conversions with double and OCLDouble.oclRay as the common form; FloatType
    /// covers scalars and arrays, RayType covers rays, and both must be value types.
    /// </summary>
    public abstract class CxFloatTypeAdapter<FloatType, RayType>
        where FloatType : struct
        where RayType : struct
    {
        public abstract FloatType GetFloatType(double value);
        public abstract double GetDouble(FloatType value);
        public abstract FloatType[] GetFloatTypeArray(double[] arr);
        public abstract double[] GetDoubleArray(FloatType[] value);
        /// <summary>
        /// The only two-dimensional conversion is back to double; there is none into FloatType.
        /// </summary>
        public abstract double[,] Get2dDoubleArray(FloatType[,] arr);

        public abstract RayType GetRayType(OCLDouble.oclRay value);
        public abstract OCLDouble.oclRay GetDoubleRay(RayType value);

        public abstract RayType[] GetRayTypeArray(OCLDouble.oclRay[] arr);
        public abstract OCLDouble.oclRay[] GetDoubleRayArray(RayType[] arr);
    }

    public class CxFloatTypeAdapter_Float : CxFloatTypeAdapter<float, OCLFloat.oclRay>
    {
        /// <summary>
        /// Picks LINQ projection or explicit loops in the array methods; both give the same
        /// elements, and while this stays false the loop branches run.
        /// </summary>
        private static bool useLINQ = false;

        public override float GetFloatType(double value)
        {
            // Narrowing cast rounds to the nearest float, so 0.1 becomes 0.100000001490116..., and
            // magnitudes beyond float range become infinity.
            return (float)value;
        }
        public override double GetDouble(float value)
        {
            // Widening is exact, so GetDouble(GetFloatType(x)) yields the float-rounded x, not x
            // itself.
            return (double)value;
        }
        

        public override float[] GetFloatTypeArray(double[] arr)
        {
            if (useLINQ)
            {
                return arr.Select(x => (float)x).ToArray();
            }
            else
            {
                // Output length equals input length, so an empty array gives an empty array; a
                // null input throws when Length is read.
                float[] newArr = new float[arr.Length];
                for (int i = 0; i < newArr.Length; i++)
                    newArr[i] = (float)arr[i];
                return newArr;
            }            
        }
        public override double[] GetDoubleArray(float[] arr)
        {
            if (useLINQ)
            {
                return arr.Select(x => (double)x).ToArray();
            }
            else
            {
                double[] newArr = new double[arr.Length];
                for (int i = 0; i < newArr.Length; i++)
                    newArr[i] = (double)arr[i];
                return newArr;
            }
        }
        public override double[,] Get2dDoubleArray(float[,] arr)
        {
            // Dimensions come from the source, so a 3x4 float array yields a 3x4 double array
            // filled element by element.
            double[,] newArr = new double[arr.GetLength(0), arr.GetLength(1)];
            for (int i = 0; i < arr.GetLength(0); i++)
            for (int j = 0; j < arr.GetLength(1); j++)
                    newArr[i,j] = (double)arr[i, j];      
            return newArr;
        }

        public override OCLFloat.oclRay GetRayType(OCLDouble.oclRay value)
        {
            // Each ray is rebuilt through the OCLFloat.oclRay constructor that takes a double ray.
            return new OCLFloat.oclRay(value);
        }
        public override OCLDouble.oclRay GetDoubleRay(OCLFloat.oclRay value)
        {
            return new OCLDouble.oclRay(value);
        }
        public override OCLFloat.oclRay[] GetRayTypeArray(OCLDouble.oclRay[] arr)
        {
            if (useLINQ)
            {
                return arr.Select(x => new OCLFloat.oclRay(x)).ToArray();
            }
            else
            {
                OCLFloat.oclRay[] newArr = new OCLFloat.oclRay[arr.Length];
                for (int i = 0; i < newArr.Length; i++)
                    newArr[i] = new OCLFloat.oclRay(arr[i]);
                return newArr;
            }
        }
        public override OCLDouble.oclRay[] GetDoubleRayArray(OCLFloat.oclRay[] arr)
        {
            if (useLINQ)
                return arr.Select(x => new OCLDouble.oclRay(x)).ToArray();
            else
            {
                OCLDouble.oclRay[] newArr = new OCLDouble.oclRay[arr.Length];
                for (int i = 0; i < newArr.Length; i++)
                    newArr[i] = new OCLDouble.oclRay(arr[i]);
                return newArr;
            }
        }
    }

    public class CxFloatTypeAdapter_Double : CxFloatTypeAdapter<double, OCLDouble.oclRay>
    {
        /// <summary>
        /// Identity adapter: each method returns its argument untouched.
        /// </summary>
        public override double GetFloatType(double value)
        {
            return value;
        }
        public override double GetDouble(double value)
        {
            return value;
        }


        public override double[] GetFloatTypeArray(double[] arr)
        {
            // Returns the same array instance rather than a copy, so writing to the result changes
            // the caller's array, unlike the float adapter, which allocates.
            return arr;
        }
        public override double[] GetDoubleArray(double[] arr)
        {
            return arr;
        }
        public override double[,] Get2dDoubleArray(double[,] arr)
        {
            return arr;
        }

        public override OCLDouble.oclRay GetRayType(OCLDouble.oclRay value)
        {
            return value;
        }
        public override OCLDouble.oclRay GetDoubleRay(OCLDouble.oclRay value)
        {
            return value;
        }
        public override OCLDouble.oclRay[] GetRayTypeArray(OCLDouble.oclRay[] arr)
        {
            return arr;
        }
        public override OCLDouble.oclRay[] GetDoubleRayArray(OCLDouble.oclRay[] arr)
        {
            return arr;
        }
    }

}
