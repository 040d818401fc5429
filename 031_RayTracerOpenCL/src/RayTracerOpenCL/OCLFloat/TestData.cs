/*
 * Builds two flat integer tables that describe how the host lays out the ocl structures in memory:
 * one holds marshalled sizes and the other holds field offsets. Both come from Marshal, so they
 * follow each type's marshalling layout (packing, field order, nested structs) rather than any
 * managed layout, and they change as soon as a struct's layout changes. Each table starts with a 0
 * marked as the argument index, and the values follow in a fixed order. Nothing in the arrays
 * names an entry, so position is the only key.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace RayTracerOpenCL.OCLFloat
{
    /// <summary>
    /// Holds no state. Each call rebuilds its array from Marshal, so a caller gets a fresh array it
    /// may change without affecting later calls.
    /// </summary>
    public static class TestData
    {
        /// <summary>
        /// Sizes of the marshalled types in a fixed order, after the leading 0. Int32 and Single
        /// appear several times as separate entries, so a repeated size is not a duplicate to
        /// merge. Removing or inserting one entry shifts every later position.
        /// </summary>
        public static int[] GetHostTypes()
        {
            // Marshal.SizeOf with a Type gives the unmanaged size, including any padding the
            // layout adds. A type that cannot be marshalled as an unmanaged structure makes it
            // throw ArgumentException, so the whole call fails rather than returning a partial
            // list.
            return new int[] {
			0, // Argument index
						Marshal.SizeOf(typeof(oclAffine)),
			Marshal.SizeOf(typeof(oclAperture)),
			Marshal.SizeOf(typeof(System.Int32)),
			Marshal.SizeOf(typeof(oclBoundEntity)),
			Marshal.SizeOf(typeof(oclBox)),
			Marshal.SizeOf(typeof(oclCoating)),
			Marshal.SizeOf(typeof(System.Int32)),
			Marshal.SizeOf(typeof(oclDebugData)),
			Marshal.SizeOf(typeof(oclDetector)),
			Marshal.SizeOf(typeof(oclGeometry)),
			Marshal.SizeOf(typeof(System.Int32)),
			Marshal.SizeOf(typeof(System.Int32)),
			Marshal.SizeOf(typeof(oclLightSource)),
			Marshal.SizeOf(typeof(oclMatrix)),
			Marshal.SizeOf(typeof(oclMedium)),
			Marshal.SizeOf(typeof(System.Single)),
			Marshal.SizeOf(typeof(oclPhysicalInterface)),
			Marshal.SizeOf(typeof(oclPhysicalObject)),
			Marshal.SizeOf(typeof(System.Int32)),
			Marshal.SizeOf(typeof(oclRay)),
			Marshal.SizeOf(typeof(System.Int32)),
			Marshal.SizeOf(typeof(oclRayTracerGlobalProperties)),
			Marshal.SizeOf(typeof(oclSurfaceGeometry)),
			Marshal.SizeOf(typeof(oclVector)),
			Marshal.SizeOf(typeof(System.Single))
			};
        }

        /// <summary>
        /// Byte offsets of named fields from the start of their struct, grouped type by type in the
        /// same type order as GetHostTypes, after the leading 0. Field names are passed as strings,
        /// so renaming a field still compiles, but Marshal.OffsetOf then throws ArgumentException
        /// when this runs.
        /// </summary>
        public static int[] GetHostOffsets()
        {
            // OffsetOf returns an IntPtr, which is cast to int here. The two oclDebugData entries
            // add the offset of debugData inside oclRay to the field's offset inside oclDebugData,
            // which gives an offset from the start of oclRay: with debugData at 96 and di0 at 4
            // inside it, the entry is 100. oclMatrix and oclVector appear only in the size table.
            return new int[] {
			0, // Argument index
						(int)Marshal.OffsetOf(typeof(oclAffine), "m"),
			(int)Marshal.OffsetOf(typeof(oclAffine), "mi"),
			(int)Marshal.OffsetOf(typeof(oclAffine), "rotated"),
			(int)Marshal.OffsetOf(typeof(oclAffine), "transformed"),
			(int)Marshal.OffsetOf(typeof(oclAperture), "ap_x"),
			(int)Marshal.OffsetOf(typeof(oclAperture), "ap_y"),
			(int)Marshal.OffsetOf(typeof(oclAperture), "obscuration"),
			(int)Marshal.OffsetOf(typeof(oclAperture), "decenter_x"),
			(int)Marshal.OffsetOf(typeof(oclAperture), "decenter_y"),
			(int)Marshal.OffsetOf(typeof(oclAperture), "type"),
			(int)Marshal.OffsetOf(typeof(oclAperture), "majorAxisAngle"),
			(int)Marshal.OffsetOf(typeof(oclBoundEntity), "sgeometry"),
			(int)Marshal.OffsetOf(typeof(oclBoundEntity), "id"),
			(int)Marshal.OffsetOf(typeof(oclBoundEntity), "obType"),
			(int)Marshal.OffsetOf(typeof(oclBoundEntity), "sign"),
			(int)Marshal.OffsetOf(typeof(oclBoundEntity), "obId"),
			(int)Marshal.OffsetOf(typeof(oclBox), "minExtents"),
			(int)Marshal.OffsetOf(typeof(oclBox), "maxExtents"),
			(int)Marshal.OffsetOf(typeof(oclBox), "empty"),
			(int)Marshal.OffsetOf(typeof(oclCoating), "r"),
			(int)Marshal.OffsetOf(typeof(oclCoating), "t"),
			(int)Marshal.OffsetOf(typeof(oclCoating), "type"),
			(int)Marshal.OffsetOf(typeof(oclDetector), "index"),
			(int)Marshal.OffsetOf(typeof(oclDetector), "indexImage"),
			(int)Marshal.OffsetOf(typeof(oclDetector), "width"),
			(int)Marshal.OffsetOf(typeof(oclDetector), "height"),
			(int)Marshal.OffsetOf(typeof(oclDetector), "flux"),
			(int)Marshal.OffsetOf(typeof(oclDetector), "xMin"),
			(int)Marshal.OffsetOf(typeof(oclDetector), "xMax"),
			(int)Marshal.OffsetOf(typeof(oclDetector), "yMin"),
			(int)Marshal.OffsetOf(typeof(oclDetector), "yMax"),
			(int)Marshal.OffsetOf(typeof(oclDetector), "P"),
			(int)Marshal.OffsetOf(typeof(oclDetector), "ex"),
			(int)Marshal.OffsetOf(typeof(oclDetector), "ey"),
			(int)Marshal.OffsetOf(typeof(oclGeometry), "aperture"),
			(int)Marshal.OffsetOf(typeof(oclGeometry), "index"),
			(int)Marshal.OffsetOf(typeof(oclGeometry), "type"),
			(int)Marshal.OffsetOf(typeof(oclGeometry), "geoParametersIndex"),
			(int)Marshal.OffsetOf(typeof(oclGeometry), "geoParametersCount"),
			(int)Marshal.OffsetOf(typeof(oclLightSource), "objectID"),
			(int)Marshal.OffsetOf(typeof(oclLightSource), "index"),
			(int)Marshal.OffsetOf(typeof(oclLightSource), "dirType"),
			(int)Marshal.OffsetOf(typeof(oclLightSource), "posType"),
			(int)Marshal.OffsetOf(typeof(oclLightSource), "raysCount"),
			(int)Marshal.OffsetOf(typeof(oclLightSource), "waveId"),
			(int)Marshal.OffsetOf(typeof(oclLightSource), "power"),
			(int)Marshal.OffsetOf(typeof(oclLightSource), "gridCols"),
			(int)Marshal.OffsetOf(typeof(oclLightSource), "gridRows"),
			(int)Marshal.OffsetOf(typeof(oclLightSource), "spectrumIndex"),
			(int)Marshal.OffsetOf(typeof(oclLightSource), "spectrumLength"),
			(int)Marshal.OffsetOf(typeof(oclLightSource), "cos_theta1_min"),
			(int)Marshal.OffsetOf(typeof(oclLightSource), "cos_theta1_max"),
			(int)Marshal.OffsetOf(typeof(oclLightSource), "cos_theta2_min"),
			(int)Marshal.OffsetOf(typeof(oclLightSource), "cos_theta2_max"),
			(int)Marshal.OffsetOf(typeof(oclLightSource), "iesIndex"),
			(int)Marshal.OffsetOf(typeof(oclLightSource), "iesType"),
			(int)Marshal.OffsetOf(typeof(oclLightSource), "imageIndex"),
			(int)Marshal.OffsetOf(typeof(oclMedium), "index"),
			(int)Marshal.OffsetOf(typeof(oclMedium), "type"),
			(int)Marshal.OffsetOf(typeof(oclMedium), "n"),
			(int)Marshal.OffsetOf(typeof(oclMedium), "k"),
			(int)Marshal.OffsetOf(typeof(oclPhysicalInterface), "medium1ID"),
			(int)Marshal.OffsetOf(typeof(oclPhysicalInterface), "medium2ID"),
			(int)Marshal.OffsetOf(typeof(oclPhysicalInterface), "coating"),
			(int)Marshal.OffsetOf(typeof(oclPhysicalInterface), "propMechanism"),
			(int)Marshal.OffsetOf(typeof(oclPhysicalInterface), "scatteringWeight"),
			(int)Marshal.OffsetOf(typeof(oclPhysicalObject), "surfaceGeometry"),
			(int)Marshal.OffsetOf(typeof(oclPhysicalObject), "physicalInterface"),
			(int)Marshal.OffsetOf(typeof(oclPhysicalObject), "detectorID"),
			(int)Marshal.OffsetOf(typeof(oclPhysicalObject), "index"),
			(int)Marshal.OffsetOf(typeof(oclPhysicalObject), "boundsStartId"),
			(int)Marshal.OffsetOf(typeof(oclPhysicalObject), "boundsLength"),
			(int)Marshal.OffsetOf(typeof(oclRay), "pos"),
			(int)Marshal.OffsetOf(typeof(oclRay), "dir"),
			(int)Marshal.OffsetOf(typeof(oclRay), "flux"),
			(int)Marshal.OffsetOf(typeof(oclRay), "waveId"),
			(int)Marshal.OffsetOf(typeof(oclRay), "lightSourceIndex"),
			(int)Marshal.OffsetOf(typeof(oclRay), "status"),
			(int)Marshal.OffsetOf(typeof(oclRay), "medID"),
			(int)Marshal.OffsetOf(typeof(oclRay), "objectID"),
			(int)Marshal.OffsetOf(typeof(oclRay), "srcID"),
			(int)Marshal.OffsetOf(typeof(oclRay), "propT"),
			(int)Marshal.OffsetOf(typeof(oclRay), "gen"),
			(int)Marshal.OffsetOf(typeof(oclRay), "rayID"),
			(int)Marshal.OffsetOf(typeof(oclRay), "debugData"),
			(int)Marshal.OffsetOf(typeof(oclRay), "debugData") + (int)Marshal.OffsetOf(typeof(oclDebugData), "df0"),
			(int)Marshal.OffsetOf(typeof(oclRay), "debugData") + (int)Marshal.OffsetOf(typeof(oclDebugData), "di0"),
			(int)Marshal.OffsetOf(typeof(oclRayTracerGlobalProperties), "MaxRayGeneration"),
			(int)Marshal.OffsetOf(typeof(oclRayTracerGlobalProperties), "DeadAfter"),
			(int)Marshal.OffsetOf(typeof(oclRayTracerGlobalProperties), "propagationMechanism"),
			(int)Marshal.OffsetOf(typeof(oclSurfaceGeometry), "transformation"),
			(int)Marshal.OffsetOf(typeof(oclSurfaceGeometry), "geometry"),
			(int)Marshal.OffsetOf(typeof(oclSurfaceGeometry), "localBox")
			};
        }
    }
}
