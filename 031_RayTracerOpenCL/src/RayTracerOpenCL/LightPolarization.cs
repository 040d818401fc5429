/*
 * Serializable plain data: a polarization type, an axis vector and a degree defaulting to 1.0.
 */
using System;

namespace RayTracerOpenCL
{
    [Serializable]
    public class LightPolarization
    {
        public int Type;
        public double AxisX;
        public double AxisY;
        public double AxisZ;
        public double Degree = 1.0;
    }
}
