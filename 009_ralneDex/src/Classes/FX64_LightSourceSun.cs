using System;
using System.Collections.Generic;
using System.Linq;
using Inventor;

namespace ralneDex.Classes
{
    /// <summary>
    /// The sun as a light source: an occurrence with the attribute FX64_LightSource_Type "Sun"
    /// whose parameters Azimuth (from north, clockwise) and Inclination (from the zenith) give the
    /// direction of the sunlight. Its light falls on disks that cover the targets: the whole
    /// assembly, or each occurrence that carries a material and/or coating, as the settings say.
    /// </summary>
    public partial class FX64_LightSourceSun
    {
        /// <summary>
        /// Which occurrences the sun aims at. The settings dialog writes the coating choice also
        /// as Specular and the material choice also as AllMaterial: they are the same values.
        /// </summary>
        public enum TargetFacesEnum
        {
            FacesWithCoating = 0,
            FacesWithMaterial = 1,
            Both = 2,
            Specular = FacesWithCoating,
            AllMaterial = FacesWithMaterial
        }

        public enum TargetRangeBoxEnum
        {
            FullAssembly,
            OccurenceOnly
        }

        private const string AttributeSetName = "FX64_Optic_Attributes";

        /// <summary>
        /// Azimuth and inclination (degrees) of the sun at the date, time zone and place, from
        /// SunDirections.
        /// </summary>
        public static void CalculateSunAngles(DateTime date, TimeZoneInfo timeZone, double latitude, double longitude, out double azimuth, out double inclination)
        {
            SunDirections sun = new SunDirections();
            sun.Latitude = latitude;
            sun.Longitude = longitude;
            sun.Day = date.DayOfYear;
            sun.Time = date.TimeOfDay.TotalHours;
            sun.TimezoneCorrection = timeZone.GetUtcOffset(date).TotalHours;
            sun.CalculateSunDirection(longitude, latitude, sun.TimeAfterNoon, out azimuth, out inclination);
        }

        /// <summary>
        /// The unit vector from the assembly towards the sun (Z up), from the Azimuth and
        /// Inclination parameters of the first sun occurrence; straight up when there is none.
        /// </summary>
        public static double[] GetCartesianSunVector(AssemblyDocument assembly)
        {
            double azimuth = 0, inclination = 0;
            ComponentOccurrence sun = SunOccurrences(assembly).FirstOrDefault();
            if (sun != null)
            {
                try
                {
                    Parameters parameters = ((PartComponentDefinition)sun.Definition).Parameters;
                    azimuth = Convert.ToDouble(parameters["Azimuth"].Value);
                    inclination = Convert.ToDouble(parameters["Inclination"].Value);
                }
                catch (Exception ex)
                {
                    FX64_Utility.LogException(ex);
                }
            }
            return new double[] { Math.Sin(inclination) * Math.Sin(azimuth), Math.Sin(inclination) * Math.Cos(azimuth), Math.Cos(inclination) };
        }

        internal static IEnumerable<ComponentOccurrence> SunOccurrences(AssemblyDocument assembly)
        {
            return assembly.AttributeManager.FindObjects(AttributeSetName, "FX64_LightSource_Type", "Sun").OfType<ComponentOccurrence>();
        }

        /// <summary>
        /// The disks (centre, radius in cm) the sunlight has to cover: one around the range box of
        /// the whole assembly, or one around each target occurrence (with a material, a coated
        /// face, or either, as targetType says). The sun occurrences themselves are no targets.
        /// </summary>
        public static void GetTargetGeometry(AssemblyDocument assembly, TargetRangeBoxEnum rangeBox, TargetFacesEnum targetType, out List<Tuple<double[], double>> result)
        {
            result = new List<Tuple<double[], double>>();
            HashSet<ComponentOccurrence> suns = new HashSet<ComponentOccurrence>(SunOccurrences(assembly));
            if (rangeBox == TargetRangeBoxEnum.FullAssembly)
            {
                result.Add(Disk(assembly.ComponentDefinition.RangeBox));
                return;
            }
            HashSet<ComponentOccurrence> targets = new HashSet<ComponentOccurrence>();
            if (targetType != TargetFacesEnum.FacesWithCoating)
                foreach (ComponentOccurrence occ in assembly.AttributeManager.FindObjects(AttributeSetName, "FX64_Material").OfType<ComponentOccurrence>())
                    targets.Add(occ);
            if (targetType != TargetFacesEnum.FacesWithMaterial)
                foreach (FaceProxy face in assembly.AttributeManager.FindObjects(AttributeSetName, "Coating").OfType<FaceProxy>())
                    targets.Add(face.ContainingOccurrence);
            foreach (ComponentOccurrence occ in targets)
            {
                if (suns.Contains(occ)) continue;
                result.Add(Disk(occ.RangeBox));
            }
        }

        private static Tuple<double[], double> Disk(Box box)
        {
            double[] min = { box.MinPoint.X, box.MinPoint.Y, box.MinPoint.Z };
            double[] max = { box.MaxPoint.X, box.MaxPoint.Y, box.MaxPoint.Z };
            double[] center = { (min[0] + max[0]) / 2, (min[1] + max[1]) / 2, (min[2] + max[2]) / 2 };
            double radius = Math.Sqrt(Math.Pow(max[0] - min[0], 2) + Math.Pow(max[1] - min[1], 2) + Math.Pow(max[2] - min[2], 2)) / 2;
            return Tuple.Create(center, radius);
        }
    }
}
