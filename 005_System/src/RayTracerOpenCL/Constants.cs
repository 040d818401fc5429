/*
 * Defines shared sizing constants and renders three of them as C-style #define lines, so text
 * compiled elsewhere can use the same values.
 */
using System.Text;

namespace RayTracerOpenCL
{
    public static class Constants
    {
        /// <summary>
        /// 1024 * 1024 = 1,048,576.
        /// </summary>
        public const int CRngArraySize = 1024 * 1024;
        public const int CUIntsPerRng = 2;
        public const int CFloatsPerVector = 3;
        public const int CPortionSizeRaysFromCPU = 128 * 1024;
        public const int CPortionSizeStepBasedSimulation = 128 * 1024;

        /// <summary>
        /// The output starts with a newline, and each define ends in CRLF. The two portion sizes
        /// are not emitted.
        /// </summary>
        public static string GetConstants()
        {
            StringBuilder constants = new();
            constants.AppendLine();
            constants.AppendFormat("#define CRngArraySize      {0}\r\n", CRngArraySize);
            constants.AppendFormat("#define CUIntsPerRng       {0}\r\n", CUIntsPerRng);
            constants.AppendFormat("#define CFloatsPerVector   {0}\r\n", CFloatsPerVector);
            return constants.ToString();
        }
    }
}
