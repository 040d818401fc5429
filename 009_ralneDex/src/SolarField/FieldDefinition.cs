/*
 * Holds every input of a heliostat field design as public fields with defaults: site, sun time,
 * field and tower geometry, collector design and sizing mode. Derived properties give the
 * collector's pylon, area and sweep circle. DesignTimeUtc and IrradianceAt turn the inputs into
 * the design instant and its direct irradiance. Check returns the first broken rule as a localized
 * message, and FieldDesigner.Design throws when it gets one. ToXml and FromXml round-trip the
 * whole definition, including the Heliostats list.
 */
using System;
using System.IO;
using System.Xml.Serialization;
namespace ralneDex.SolarField
{
    /// <summary>The definition of a heliostat field: site, field, receiver, collector design and sizing.</summary>
    public class FieldDefinition
    {
        public string Name = TORDARIX_Utility.T("Solarfeld", Lang.Tr("Solar field"));

        // Location.
        public double Latitude = 37.4421;
        public double Longitude = -6.2565;
        public double Altitude = 60;
        /// <summary>
        /// Hours of local clock time ahead of UTC; local times subtract it to get UTC, both here
        /// and in FieldDesigner.DayProfile.
        /// </summary>
        public double UtcOffset = 2;
        public DateTime Date = new(2026, 6, 21);
        public bool AtSolarNoon = true;
        /// <summary>
        /// Local clock hour of the design time, used only when AtSolarNoon is false.
        /// </summary>
        public double TimeOfDay = 12;
        /// <summary>
        /// Negative values are also treated as clear sky, since IrradianceAt tests only for a value
        /// above zero.
        /// </summary>
        public double Irradiance;                      // W/m², 0 = clear sky.

        // Field.
        public double Width = 360;
        public double Length = 360;
        /// <summary>
        /// Offset of the tower from the field centre in metres; Check keeps it within half the
        /// width and length.
        /// </summary>
        public double TowerX;
        public double TowerY;
        public double Separation = 0.6;                // free air gap between structures, m.
        public double ReceiverHeightAboveGround = 80;
        public double ReceiverDiameter = 9;
        public double ReceiverLength = 10;
        public double TowerDiameter = 6;
        /// <summary>
        /// Edge length of a receiver cell in metres; ReceiverGrid may enlarge it through its column
        /// and row limits.
        /// </summary>
        public double PixelSize = 0.15;

        // Collector design.
        public double MirrorWidth = 6;
        public double MirrorHeight = 4.5;
        public double PivotHeight = 3.5;
        public double MirrorThickness = 0.08;
        public double AzimuthRange = 180;              // drive range: ±AzimuthRange.
        public double ElevationMax = 90;
        public double Reflectivity = 0.92;
        public double SlopeError = 1.5;                // mrad.
        public double TrackingError = 1.0;

        // Sizing.
        public int Count = 100;
        public double TargetPowerMW = 3;
        public bool OptimizeSpacing = true;

        public double MinRadius;                       // nearest ring radius, 0 = automatic.
        /// <summary>
        /// Check still requires 0 ≤ ElevationMin &lt; ElevationMax.
        /// </summary>
        public double ElevationMin;                    // lowest elevation; declarative only.
        public FieldSizing Sizing = FieldSizing.Count;
        public FieldArrangement Arrangement = FieldArrangement.Surround;
        public HeliostatDisplay Display = HeliostatDisplay.Automatic;
        public List<Heliostat> Heliostats = [];

        /// <summary>
        /// In Automatic display mode, graphics are used once the field holds more than this many
        /// heliostats.
        /// </summary>
        public const int PartsLimit = 500;
        /// <summary>True when the heliostats are drawn as images instead of geometry.</summary>
        public bool AsGraphics => Display == HeliostatDisplay.Graphics
            || (Display == HeliostatDisplay.Automatic && Heliostats.Count > PartsLimit);

        /// <summary>
        /// Pivot height minus mirror thickness and a 0.1 m clearance, floored at 0.1 m; with the
        /// defaults this is 3.5 − 0.08 − 0.1 = 3.32 m.
        /// </summary>
        public double PylonHeight => Math.Max(0.1, PivotHeight - MirrorThickness - 0.1);
        /// <summary>
        /// With the default 6 m mirror this is 6 / 40 = 0.15 m; narrow mirrors get the 0.1 m floor.
        /// </summary>
        public double PylonRadius => Math.Max(0.1, MirrorWidth / 40);
        public double MirrorArea => MirrorWidth * MirrorHeight;
        /// <summary>
        /// Mirror diagonal, the diameter of the circle the mirror sweeps when it turns; 6 × 4.5 m
        /// gives 7.5 m. FieldDesigner adds Separation to this to get its ring pitch.
        /// </summary>
        public double SweepDiameter => Math.Sqrt(MirrorWidth * MirrorWidth + MirrorHeight * MirrorHeight);

        public DateTime DesignTimeUtc()
        {
            // Local time becomes UTC by subtracting UtcOffset from the hour: TimeOfDay 12 with
            // offset 2 gives 10:00 UTC on Date.
            return AtSolarNoon
                ? SunPosition.SolarNoon(Date, Longitude)
                : Date.Date.AddHours(TimeOfDay - UtcOffset);
        }

        /// <summary>The design irradiance: the typed value, or clear sky when it is left at zero.</summary>
        public double IrradianceAt(SunState sun, DateTime utc)
        {
            // Below the horizon the result is 0, even when an irradiance has been typed in.
            if (!sun.Up) return 0;
            return Irradiance > 0 ? Irradiance : ClearSky.DirectNormalIrradiance(sun.Elevation, Altitude, utc.DayOfYear);
        }

        /// <summary>Null when the definition is usable, otherwise the reason.</summary>
        public string Check()
        {
            // The rules are checked in this order, and only the first failure is reported.
            if (Math.Abs(Latitude) > 89 || Math.Abs(Longitude) > 180)
                return SolarText.T("Breite höchstens ±89°, Länge höchstens ±180°.", Lang.Tr("Latitude up to ±89°, longitude up to ±180°."));
            if (Width is <= 10 or > 5000 || Length is <= 10 or > 5000)
                return SolarText.T("Feldmaße zwischen 10 und 5000 m.", Lang.Tr("Field dimensions between 10 and 5000 m."));
            if (MirrorWidth is <= 0.2 or > 30 || MirrorHeight is <= 0.2 or > 30)
                return SolarText.T("Spiegelmaße zwischen 0,2 und 30 m.", Lang.Tr("Mirror dimensions between 0.2 and 30 m."));
            // The pivot must clear half the mirror height by 0.1 m, so a mirror tilted upright
            // stays off the ground; the defaults give 3.5 against 2.35 m.
            if (PivotHeight < MirrorHeight / 2 + 0.1)
                return SolarText.T("Der Drehpunkt muss höher als die halbe Spiegelhöhe sein, sonst stößt der Spiegel an den Boden.",
                    Lang.Tr("The pivot must be higher than half the mirror height."));
            if (ReceiverDiameter <= 0.2 || ReceiverLength <= 0.2)
                return SolarText.T("Empfängermaße müssen größer als 0,2 m sein.", Lang.Tr("Receiver dimensions must exceed 0.2 m."));
            // The receiver's lower edge must lie above the top of an upright mirror; the defaults
            // give 80 − 5 = 75 m against 3.5 + 4.5 = 8 m.
            if (ReceiverHeightAboveGround - ReceiverLength / 2 < PivotHeight + MirrorHeight)
                return SolarText.T("Der Empfänger muss deutlich über den Spiegeln liegen.", Lang.Tr("The receiver must be well above the mirrors."));
            if (TowerDiameter is < 0 or > 100)
                return SolarText.T("Turmdurchmesser zwischen 0 und 100 m.", Lang.Tr("Tower diameter between 0 and 100 m."));
            if (PixelSize is < 0.02 or > 2.0)
                return SolarText.T("Feldgröße auf dem Empfänger 0,02 bis 2 m.", Lang.Tr("Receiver cell size 0.02 to 2 m."));
            if (Math.Abs(TowerX) > Width / 2 || Math.Abs(TowerY) > Length / 2)
                return SolarText.T("Der Turm muss im Feld stehen.", Lang.Tr("The tower must stand inside the field."));
            if (ElevationMin < 0 || ElevationMax > 90 || ElevationMin >= ElevationMax)
                return SolarText.T("Höhenbereich zwischen 0 und 90°.", Lang.Tr("Elevation range between 0 and 90°."));
            if (AzimuthRange is <= 0 or > 360)
                return SolarText.T("Drehbereich um die Hochachse zwischen 0 und ±360°.", Lang.Tr("Azimuth range between 0 and ±360°."));
            if (Reflectivity is <= 0 or > 1)
                return SolarText.T("Reflexionsgrad zwischen 0 und 1.", Lang.Tr("Reflectivity between 0 and 1."));
            if (SlopeError is < 0 or > 20 || TrackingError is < 0 or > 20)
                return SolarText.T("Fehler zwischen 0 und 20 mrad.", Lang.Tr("Errors between 0 and 20 mrad."));
            // Count is checked only in count sizing and TargetPowerMW only in power sizing, so the
            // unused one may hold any value.
            if (Sizing == FieldSizing.Count && Count is < 1 or > 5000)
                return SolarText.T("1 bis 5000 Heliostaten.", Lang.Tr("1 to 5000 heliostats."));
            if (Sizing == FieldSizing.Power && TargetPowerMW <= 0)
                return SolarText.T("Die Zielleistung muss größer als 0 sein.", Lang.Tr("The target power must exceed 0."));
            return null;
        }

        public string ToXml()
        {
            using StringWriter writer = new();
            // XmlSerializer writes public fields and read-write properties, so computed members
            // such as AsGraphics and MirrorArea are not stored.
            new XmlSerializer(typeof(FieldDefinition)).Serialize(writer, this);
            return writer.ToString();
        }

        public static FieldDefinition FromXml(string xml)
        {
            using StringReader reader = new(xml);
            // Elements missing from the XML keep their field initializer defaults, because the
            // serializer builds the object with the parameterless constructor first.
            return (FieldDefinition)new XmlSerializer(typeof(FieldDefinition)).Deserialize(reader);
        }
    }
}
