/*
 * Stores a named array of IES values together with a direction setting; by default the name is
 * empty, the direction is Sphere and the array is empty.
 */
using System;

namespace GeometryDefinitions
{
    [Serializable]
    public class IES_Definition
    {
        private string name = "";
        private IesDirectionEnum direction = IesDirectionEnum.Sphere;
        private double[] iesData = new double[] { };

        public IES_Definition()
        {
        }

        public string Name { get { return name; } set { name = value; } }
        public IesDirectionEnum Direction { get { return direction; } set { direction = value; } }
        public double[] IesData { get { return iesData; } set { iesData = value; } }

        /// <summary>
        /// Nested in the class, so outside code names it IES_Definition.IesDirectionEnum.
        /// </summary>
        public enum IesDirectionEnum
        {
            Sphere,
            Hemisphere,
            Above
        }

    }
}
