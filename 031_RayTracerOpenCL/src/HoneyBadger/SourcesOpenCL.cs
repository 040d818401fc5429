using System;
using System.Text;

namespace HoneyBadger
{
    /// <summary>
    /// OpenCL C source of the ray tracer's device program. InfrastructureTemplate compiles
    /// sourcesDouble or sourcesFloat (by the width of its FloatType) with Configuration.ToString()
    /// (#define CONF_*) in front. Both are the same program; only the type real differs, so the
    /// structs match OCLDouble or OCLFloat. The host's constants and enums are written in front of
    /// the program as #define lines, so kernel and host share one set of values.
    /// </summary>
    public static partial class SourcesOpenCL
    {
        public static string sourcesDouble
        {
            get { return Prefix(true) + Program; }
        }

        public static string sourcesFloat
        {
            get { return Prefix(false) + Program; }
        }

        /// <summary>
        /// The types whose values the kernels read from buffers and parameter arrays.
        /// </summary>
        private static readonly Type[] sharedEnums =
        {
            typeof(RayTracerOpenCL.oclGeometryType),
            typeof(RayTracerOpenCL.oclApertureType),
            typeof(RayTracerOpenCL.oclLightPositionType),
            typeof(RayTracerOpenCL.oclLightDistributionType),
            typeof(RayTracerOpenCL.oclLightIESType),
            typeof(RayTracerOpenCL.oclCoatingType),
            typeof(RayTracerOpenCL.oclBoundEntityType),
            typeof(RayTracerOpenCL.oclLogicalOperation),
            typeof(RayTracerOpenCL.oclRayStatus),
            typeof(RayTracerOpenCL.SimulationParametersInt),
            typeof(RayTracerOpenCL.SimulationParametersFloat),
            typeof(RayTracerOpenCL.NormalizeParamId),
            typeof(RayTracerOpenCL.EdgeSegmentType),
        };

        private static string Prefix(bool isDouble)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(RayTracerOpenCL.Constants.GetConstants());
            foreach (Type type in sharedEnums)
            {
                foreach (object value in Enum.GetValues(type))
                {
                    sb.AppendFormat("#define {0}_{1} ({2})\n", type.Name, Enum.GetName(type, value), Convert.ToInt64(value));
                }
            }
            sb.Append(isDouble ? DoubleTypes : FloatTypes);
            return sb.ToString();
        }

        private const string DoubleTypes = @"
#pragma OPENCL EXTENSION cl_khr_fp64 : enable
#define REAL_IS_DOUBLE
typedef double real;
typedef double3 vec3;
";

        private const string FloatTypes = @"
#define REAL_IS_FLOAT
typedef float real;
typedef float3 vec3;
";

        private const string Program = Names + Types + MathHelpers + Surfaces + EdgeSurfaces + RevolvedSurfaces +
                                           Scene + Lights + Tracing + Kernels + DetectorPictures;
    }
}
