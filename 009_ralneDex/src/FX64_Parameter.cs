/*
 * Holds one named numeric value and is marked [Serializable] so .NET serialization can store it.
 */
using System;

namespace ralneDex
{
    [Serializable]
    public class FX64_Parameter
    {
        private string _name = "";
        private double _value;        

        public string Name 
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }
        public double Value 
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
            }
        }

        public FX64_Parameter()
        { }
        public FX64_Parameter(string name, double value)
        {
            Name = name;
            Value = value;
        }

        /// <summary>
        /// The name is an immutable string and the value a double, so the copy shares nothing
        /// mutable with the original.
        /// </summary>
        public FX64_Parameter clone()
        {
            return new FX64_Parameter(this.Name, this.Value);
        }
    }
}
