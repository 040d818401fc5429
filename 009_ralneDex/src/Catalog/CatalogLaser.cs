/*
 * Holds laser sources from a tab-separated catalog and turns them into grounded parts in the
 * active Inventor assembly. Load parses rows into CatalogLaser values, fills in missing divergence
 * and housing sizes with derived defaults, and keeps only rows that pass Check. Insert validates a
 * laser, builds and saves a housing-plus-window part through Create, places it, and writes
 * light-source attributes onto the occurrence. SetOptics and SetPolarization are shared with
 * Update, so placed and edited lasers carry the same attributes. Read reverses those attributes
 * and the part's user parameters back into a CatalogLaser, converting watts to mW and half-angle
 * degrees to full-angle mrad.
 */
using Inventor;
using ralneDex.Classes;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace ralneDex.Catalog
{
    /// <summary>A laser source from the catalog.</summary>
    internal sealed class CatalogLaser
    {
        internal string Manufacturer = "";
        internal string PartNumber = "";
        internal string Description = "";
        /// <summary>
        /// Units, as the checks and conversions below use them: wavelength in nm, power in mW, beam
        /// diameters in mm, and divergences as full angles in mrad.
        /// </summary>
        internal double Wavelength, Power, BeamX, BeamY, DivergenceX, DivergenceY;
        internal const double DefaultHousingDiameter = 25, DefaultHousingLength = 100;
        /// <summary>
        /// Housing sizes in mm; Create turns them into the part's user parameters, and Read takes
        /// them back from there.
        /// </summary>
        internal double HousingDiameter = DefaultHousingDiameter, HousingLength = DefaultHousingLength;
        internal string Source = "", Notes = "", Polarization = "";
        internal double PolarizationAngle;

        /// <summary>Stable identifier in the part catalog.</summary>
        internal string Key => Manufacturer + "|" + PartNumber;

        /// <summary>A working source to start an entry with.</summary>
        internal static CatalogLaser Example()
        {
            CatalogLaser laser = new CatalogLaser()
            {
                PartNumber = "Laser",
                Wavelength = 632.8,
                Power = 1.0,
                BeamX = 0.65,
                BeamY = 0.65
            };
            // For 632.8 nm and 0.65 mm the limit is 4·632.8e-6/(π·0.65)·1000 ≈ 1.2396 mrad, which
            // rounds to 1.24, so the example beam starts at the diffraction limit on both axes.
            laser.DivergenceX = laser.DivergenceY = System.Math.Round(DiffractionDivergence(laser.Wavelength, laser.BeamX), 3);
            return laser;
        }

        /// <summary>Divergence in mrad, full angle, that a beam of this diameter reaches at best</summary>
        /// <param name="wavelengthNm">wavelength in nm</param>
        /// <param name="diameterMm">beam diameter in mm</param>
        /// <returns>diffraction divergence in mrad</returns>
        internal static double DiffractionDivergence(double wavelengthNm, double diameterMm)
        {
            // theta = 4 lambda / (pi D); with lambda in mm, theta in rad, times 1000 in mrad
            return 4.0 * wavelengthNm * 1e-6 / (System.Math.PI * diameterMm) * 1000.0;
        }

        /// <summary>Factor by which the divergence exceeds the diffraction limit. 1 means perfect</summary>
        internal static double BeamQuality(double wavelengthNm, double diameterMm, double divergenceMrad)
        {
            // A divergence twice the limit gives 2, for example 2.48 mrad for the example beam. A
            // diameter of 0 makes the limit infinite, so the quality becomes 0.
            return divergenceMrad / DiffractionDivergence(wavelengthNm, diameterMm);
        }

        /// <summary>Checks the values of a laser. German or English message</summary>
        /// <param name="german"><c>true</c> for a German message, <c>false</c> for English</param>
        /// <returns>Error message, <c>null</c> when the laser is valid</returns>
        internal string Check(bool german)
        {
            string T(string de, string en) => german ? de : en;
            // Each test is written as the negation of the allowed range, so a NaN value, for which
            // every comparison is false, is rejected as well.
            if (!(Wavelength >= 150) || !(Wavelength <= 20000))
                return T("Wellenlänge von 150 bis 20000 nm angeben.", Lang.Tr("Enter a wavelength from 150 to 20000 nm."));
            if (!(Power > 0))
                return T("Die Leistung muss größer als 0 sein.", Lang.Tr("The power must be greater than 0."));
            if (!(BeamX >= 0.005) || !(BeamY >= 0.005))
                return T("Der Strahldurchmesser muss mindestens 0,005 mm sein.", Lang.Tr("The beam diameter must be at least 0.005 mm."));
            if (!(DivergenceX >= 0) || !(DivergenceY >= 0) || !(DivergenceX < 3000) || !(DivergenceY < 3000))
                return T("Divergenz von 0 bis unter 3000 mrad angeben.", Lang.Tr("Enter a divergence from 0 to below 3000 mrad."));
            if (!(HousingLength >= 1))
                return T("Die Gehäuselänge muss mindestens 1 mm sein.", Lang.Tr("The housing length must be at least 1 mm."));
            // Create makes the exit window as wide as the larger beam axis, so the housing must be
            // wider than that window.
            if (!(HousingDiameter > System.Math.Max(BeamX, BeamY)))
                return T("Der Gehäusedurchmesser muss größer als der Strahldurchmesser sein.", Lang.Tr("The housing diameter must be larger than the beam diameter."));
            return null;
        }

        /// <summary>Reads the catalog file of laser offers.</summary>
        /// <param name="file">Path of the tab separated offer file</param>
        internal static List<CatalogLaser> Load(string file)
        {
            List<CatalogLaser> lasers = new List<CatalogLaser>();
            string[] lines = System.IO.File.ReadAllLines(file);
            // An empty file yields an empty list rather than an error about missing columns.
            if (lines.Length == 0) return lasers;
            // Header names are trimmed and lowercased, and Text lowercases its lookup too, so
            // column names match regardless of case.
            List<string> header = lines[0].Split('\t').Select(h => h.Trim().ToLowerInvariant()).ToList();
            // Only these four columns must exist. Any other column may be absent, in which case it
            // reads as empty text or as no number.
            foreach (string required in new[] { "article", "wavelength_nm", "power_mw", "beamdiameterx_mm" })
                if (!header.Contains(required))
                    throw new InvalidDataException(FX64_Utility.T("Spalte fehlt: ", Lang.Tr("Column missing: ")) + required);
            foreach (string line in lines.Skip(1))
            {
                CatalogLaser laser;
                string[] cells = line.Split('\t');
                // A missing column or a row shorter than the header gives "", and surrounding
                // whitespace and quotes are stripped from the cell.
                string Text(string column) { int i = header.IndexOf(column.ToLowerInvariant()); return i < 0 || i >= cells.Length ? "" : cells[i].Trim().Trim('"'); }
                // Commas become dots before parsing with the invariant culture, so "0,65" reads as
                // 0.65. Empty or non-numeric text gives null.
                double? Number(string column) { return double.TryParse(Text(column).Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out double value) ? value : (double?)null; }
                // Appends to the notes with a space between entries. It uses the captured laser,
                // so it may only be called after laser is assigned below.
                void Note(string note) { laser.Notes = laser.Notes == "" ? note : laser.Notes + " " + note; }
                double? wavelength = Number("Wavelength_nm"), power = Number("Power_mW"), beamX = Number("BeamDiameterX_mm");
                // A row without an article or without a parseable wavelength, power or X beam
                // diameter is skipped without any message.
                if (Text("Article") == "" || !wavelength.HasValue || !power.HasValue || !beamX.HasValue)
                    continue;
                // BeamY falls back to BeamX, and the polarization angle falls back to 0.
                laser = new CatalogLaser()
                {
                    Manufacturer = Text("Manufacturer"),
                    PartNumber = Text("Article"),
                    Description = Text("Description"),
                    Wavelength = wavelength.Value,
                    Power = power.Value,
                    BeamX = beamX.Value,
                    BeamY = Number("BeamDiameterY_mm") ?? beamX.Value,
                    Source = Text("Source"),
                    Notes = Text("Notes"),
                    Polarization = Text("Polarization"),
                    PolarizationAngle = Number("PolarizationAngle_deg") ?? 0
                };
                // Without an X divergence, both axes get their own diffraction limit, which a
                // DivergenceY column can still override. With an X divergence, Y copies it unless
                // that column is given. At 632.8 nm, beams of 0.65 and 1.3 mm with no divergence
                // columns give 1.24 and 0.62 mrad.
                double? divergenceX = Number("DivergenceX_mrad");
                if (!divergenceX.HasValue)
                {
                    divergenceX = System.Math.Round(DiffractionDivergence(laser.Wavelength, laser.BeamX), 3);
                    laser.DivergenceY = System.Math.Round(DiffractionDivergence(laser.Wavelength, laser.BeamY), 3);
                    Note(FX64_Utility.T("Divergenz nicht angegeben: Beugungsgrenze angenommen.", Lang.Tr("Divergence not given: diffraction limit assumed.")));
                }
                else laser.DivergenceY = divergenceX.Value;
                laser.DivergenceX = divergenceX.Value;
                laser.DivergenceY = Number("DivergenceY_mrad") ?? laser.DivergenceY;
                double? housingDiameter = Number("HousingDiameter_mm"), housingLength = Number("HousingLength_mm");
                // The default housing is at least 25 mm wide, or twice the larger beam axis: a 20
                // mm beam gets a 40 mm housing.
                laser.HousingDiameter = housingDiameter ?? System.Math.Max(DefaultHousingDiameter, 2.0 * System.Math.Max(laser.BeamX, laser.BeamY));
                laser.HousingLength = housingLength ?? DefaultHousingLength;
                if (!housingDiameter.HasValue || !housingLength.HasValue)
                    Note(FX64_Utility.T("Gehäusemaße nicht angegeben: angenommen.", Lang.Tr("Housing dimensions not given: assumed.")));
                // The language flag only affects the message text; only a null result counts, and
                // failing rows are dropped without a note.
                if (laser.Check(true) == null)
                    lasers.Add(laser);
            }
            return lasers;
        }
    }

    /// <summary>A laser source and how it is built and written into a model.</summary>
    internal static class CatalogLaserPart
    {
        /// <summary>
        /// Type is stored as FX64_Type on the occurrence, and ArticleAttribute holds the laser's
        /// Key, so Read can match the catalog entry.
        /// </summary>
        internal const string Type = "CatalogLaser", ArticleAttribute = "FX64_CatalogLaser";
        /// <summary>
        /// Height of the exit window in mm; it is also the gap between the exit plane and the front
        /// of the housing.
        /// </summary>
        private const double Window = 0.1;

        /// <summary>Places a laser from the catalog into the open assembly.</summary>
        /// <param name="laser">Offered laser</param>
        /// <param name="position">Position of the part</param>
        /// <returns>New occurrence</returns>
        internal static ComponentOccurrence Insert(CatalogLaser laser, Matrix position)
        {
            bool german = FX64_Utility.Language == "Deutsch";
            Application app = FX64_Utility.InvApp;
            AssemblyDocument assembly = app.ActiveDocument as AssemblyDocument;
            if (assembly == null)
                throw new System.InvalidOperationException(german ? "Keine Baugruppe aktiv." : Lang.Tr("No active assembly."));
            // An assembly that has never been saved has an empty full file name and is refused.
            if (assembly.FullFileName == "")
                throw new System.InvalidOperationException(german ? "Bitte zuerst die Baugruppe speichern." : Lang.Tr("Please save the assembly first."));
            string problem = laser.Check(german);
            if (problem != null)
                throw new System.ArgumentException(problem);
            // Characters that are invalid in file names split the text and are replaced by "_", so
            // a manufacturer short name "A" and part number "X/Y" give "A X_Y".
            string name = string.Join("_", (CatalogLensPart.ShortName(laser.Manufacturer) + " " + laser.PartNumber).Split(System.IO.Path.GetInvalidFileNameChars())).Trim();
            if (name == "")
                name = Type;
            string file = "";
            // The helper fills file through the ref parameter; a false result means no usable name
            // was found.
            if (!FX64_Utility.createCurrentOccurrenceName("CatalogLaser.ipt", name, ref file))
                throw new System.InvalidOperationException((german ? "Kein freier Dateiname für " : Lang.Tr("No free file name for ")) + name + ".");
            // The part file has to exist on disk before Occurrences.Add can load it.
            Create(app, file, laser);
            ComponentOccurrence occurrence = assembly.ComponentDefinition.Occurrences.Add(file, position);
            occurrence.Grounded = true;
            occurrence.SetAttribute("FX64_Type", Type, ValueTypeEnum.kStringType);
            occurrence.SetAttribute(ArticleAttribute, laser.Key, ValueTypeEnum.kStringType);
            occurrence.SetAttribute("FX64_Material", "Air", ValueTypeEnum.kStringType);
            // A new GUID per placement gives every inserted laser its own source identity.
            occurrence.SetAttribute("FX64_LightSource_GUID", System.Guid.NewGuid().ToString(), ValueTypeEnum.kStringType);
            occurrence.SetAttribute("FX64_LightSource_Intensity_In_Watt", "True", ValueTypeEnum.kStringType);
            occurrence.SetAttribute("FX64_LightSource_NumberOfPoints", 1000.0, ValueTypeEnum.kDoubleType);
            occurrence.SetAttribute("FX64_LightSource_TotalRays", 1000.0, ValueTypeEnum.kDoubleType);
            occurrence.SetAttribute("FX64_LightSource_DensityType", 0.0, ValueTypeEnum.kDoubleType);
            occurrence.SetAttribute("FX64_LightSource_DistributionType", 1, ValueTypeEnum.kIntegerType);
            occurrence.SetAttribute("FX64_LightSource_DebugRaysType", 0, ValueTypeEnum.kIntegerType);
            occurrence.SetAttribute("FX64_LightSource_DirType", "LASER_BEAM", ValueTypeEnum.kStringType);
            occurrence.SetAttribute("FX64_LightSource_BeamDiameterX", laser.BeamX, ValueTypeEnum.kDoubleType);
            occurrence.SetAttribute("FX64_LightSource_BeamDiameterY", laser.BeamY, ValueTypeEnum.kDoubleType);
            // The optical and polarization attributes are written after the fixed ones, with the
            // same helpers that Update uses.
            SetOptics(occurrence, laser);
            SetPolarization(occurrence, laser);
            // Faces reached through the occurrence are proxies in assembly space. Native unwraps
            // them to the part's own faces, so IsExit tests part coordinates, where the exit plane
            // lies at X = 0 whatever the position matrix is.
            FaceProxy exit = occurrence.SurfaceBodies.OfType<SurfaceBody>().SelectMany(body => body.Faces.OfType<FaceProxy>()).FirstOrDefault(f => IsExit(Native(f)));
            if (exit == null)
                throw new System.InvalidOperationException(FX64_Utility.T("Austrittsfläche nicht gefunden.", Lang.Tr("Exit face not found.")));
            // The attribute's presence, with an empty value, marks the exit face as the light
            // face.
            exit.SetAttribute("FX64_LightSource_LightFace", "", ValueTypeEnum.kStringType);
            assembly.Update2(true);
            return occurrence;
        }

        /// <summary>Reads a placed laser back into values</summary>
        /// <param name="occurrence">Placed laser</param>
        /// <returns>Laser values</returns>
        internal static CatalogLaser Read(ComponentOccurrence occurrence)
        {
            // A missing attribute gives "", and Find may then return null, which leaves
            // description and source empty.
            string article = occurrence.GetAttribute(ArticleAttribute, "");
            CatalogLaser found = LaserCatalogStore.Find(article);
            string[] parts = article.Split('|');
            // The key is split at '|': "Acme|L1" gives manufacturer "Acme" and part "L1", while a
            // key with no bar becomes the part number alone. Intensity is stored in W, so the
            // 0.001 default reads back as 1 mW.
            CatalogLaser laser = new CatalogLaser()
            {
                Manufacturer = parts.Length > 1 ? parts[0] : "",
                PartNumber = parts[parts.Length - 1],
                Description = found?.Description ?? "",
                Source = found?.Source ?? "",
                Power = occurrence.GetAttribute("FX64_LightSource_Intensity", 0.001) * 1000.0,
                BeamX = occurrence.GetAttribute("FX64_LightSource_BeamDiameterX", 1.0),
                BeamY = occurrence.GetAttribute("FX64_LightSource_BeamDiameterY", 1.0),
                // the optical core reads the deviation in degrees half angle
                DivergenceX = System.Math.Round(Mrad(occurrence.GetAttribute("FX64_LightSource_SquareDeviationX", 0.0)), 4),
                DivergenceY = System.Math.Round(Mrad(occurrence.GetAttribute("FX64_LightSource_SquareDeviationY", 0.0)), 4)
            };
            FX64_Polarization.Source polarization = FX64_Polarization.ReadSource(occurrence);
            laser.Polarization = polarization.Type;
            laser.PolarizationAngle = polarization.Angle;
            string spectrumName = occurrence.GetAttribute("FX64_LightSource_SpectrumName", "");
            // SetOptics names the spectrum with a culture-dependent ToString, so "632,8 nm" is
            // accepted as 632.8. An unparseable name gives 0, which Check would reject.
            laser.Wavelength = double.TryParse(spectrumName.Replace("nm", "").Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out double value) ? value : 0;
            PartComponentDefinition definition = (PartComponentDefinition)occurrence.Definition;
            // Housing sizes come from the part's user parameters; if a parameter is missing, the
            // default applies.
            laser.HousingDiameter = Get(definition, "housing_diameter", CatalogLaser.DefaultHousingDiameter);
            laser.HousingLength = Get(definition, "housing_length", CatalogLaser.DefaultHousingLength);
            return laser;
        }

        /// <summary>Applies changed optical properties to a placed laser</summary>
        /// <param name="occurrence">Placed laser</param>
        /// <param name="laser">New values</param>
        internal static void Update(ComponentOccurrence occurrence, CatalogLaser laser)
        {
            // Only attributes are rewritten here. The part geometry is not rebuilt, so changed
            // housing values have no effect.
            string problem = laser.Check(FX64_Utility.Language == "Deutsch");
            if (problem != null)
                throw new System.ArgumentException(problem);
            occurrence.SetAttribute("FX64_LightSource_DirType", "LASER_BEAM", ValueTypeEnum.kStringType);
            SetOptics(occurrence, laser);
            SetPolarization(occurrence, laser);
        }

        private static void SetPolarization(ComponentOccurrence occurrence, CatalogLaser laser)
        {
            // The stored source is read first, so fields that this method does not set keep their
            // values.
            FX64_Polarization.Source polarization = FX64_Polarization.ReadSource(occurrence);
            // A polarization type that is not in SourceTypes is stored as "".
            polarization.Type = System.Array.IndexOf(FX64_Polarization.SourceTypes, laser.Polarization) >= 0 ? laser.Polarization : "";
            polarization.Angle = laser.PolarizationAngle;
            FX64_Polarization.WriteSource(occurrence, polarization);
        }

        private static void SetOptics(ComponentOccurrence occurrence, CatalogLaser laser)
        {
            // the emission spectrum is a single line, named by its wavelength in nm
            string spectrum = laser.Wavelength.ToString() + " nm";
            // Removing by name before adding keeps a single shared spectrum entry per wavelength,
            // even when several lasers use the same wavelength.
            FX64_Utility.MonoSpectrums.RemoveAll(item => item.Name == spectrum);
            FX64_Utility.MonoSpectrums.Add(new OpticData.FX64_Spectrum(laser.Wavelength, spectrum));
            occurrence.SetAttribute("FX64_LightSource_SpectrumName", spectrum, ValueTypeEnum.kStringType);
            // Power goes from mW to W: 5 mW is stored as 0.005.
            occurrence.SetAttribute("FX64_LightSource_Intensity", laser.Power / 1000.0, ValueTypeEnum.kDoubleType);
            // For example, 1.24 mrad full angle becomes 1.24 / 2000 rad ≈ 0.0355 degrees half
            // angle.
            double x = Degrees(laser.DivergenceX), y = Degrees(laser.DivergenceY);
            occurrence.SetAttribute("FX64_LightSource_RadialDeviation", x, ValueTypeEnum.kDoubleType);
            occurrence.SetAttribute("FX64_LightSource_SquareDeviationX", x, ValueTypeEnum.kDoubleType);
            occurrence.SetAttribute("FX64_LightSource_SquareDeviationY", y, ValueTypeEnum.kDoubleType);
            // DeviationType is 1 when both axes have the same deviation and 0 otherwise; the
            // radial deviation takes the X value.
            occurrence.SetAttribute("FX64_LightSource_DeviationType", x == y ? 1 : 0, ValueTypeEnum.kIntegerType);
        }

        // divergence in mrad is the full angle, the optical core reads degrees as a half angle
        private static double Degrees(double fullMrad) { return fullMrad / 2000.0 * 180.0 / System.Math.PI; }
        /// <summary>
        /// Inverse of Degrees, so writing and reading a divergence round-trips apart from the
        /// 4-decimal rounding in Read.
        /// </summary>
        private static double Mrad(double halfDegrees) { return halfDegrees * System.Math.PI / 180.0 * 2000.0; }

        private static void Create(Application app, string file, CatalogLaser laser)
        {
            string template = app.FileManager.GetTemplateFile(DocumentTypeEnum.kPartDocumentObject, SystemOfMeasureEnum.kDefaultSystemOfMeasure, DraftingStandardEnum.kDefault_DraftingStandard, System.Type.Missing);
            // Passing false creates the part without showing a window.
            PartDocument part = (PartDocument)app.Documents.Add(DocumentTypeEnum.kPartDocumentObject, template, false);
            // The caller's silent-operation setting is kept so that the finally block can restore
            // it.
            bool silent = app.SilentOperation;
            try
            {
                PartComponentDefinition definition = part.ComponentDefinition;
                Add(definition, "housing_diameter", laser.HousingDiameter);
                Add(definition, "housing_length", laser.HousingLength);
                Add(definition, "window_height", Window);
                // the housing ends one window height behind the exit plane
                WorkPlane plane = definition.WorkPlanes.AddByPlaneAndOffset(definition.WorkPlanes[1], "-window_height");
                plane.Visible = false;
                PlanarSketch housing = definition.Sketches.Add(plane);
                Circle(app, housing, "housing_diameter", laser.HousingDiameter);
                Extrude(definition, housing, "housing_length", PartFeatureExtentDirectionEnum.kNegativeExtentDirection, PartFeatureOperationEnum.kNewBodyOperation, FX64_Utility.T("Gehaeuse", Lang.Tr("Housing")));
                // the window, as wide as the beam, reaches from the housing up to the exit plane
                PlanarSketch window = definition.Sketches.Add(plane);
                // The window is as wide as the larger beam axis, which Check keeps below the
                // housing diameter.
                double aperture = System.Math.Max(laser.BeamX, laser.BeamY);
                Add(definition, "beam_diameter", aperture);
                Circle(app, window, "beam_diameter", aperture);
                Extrude(definition, window, "window_height", PartFeatureExtentDirectionEnum.kPositiveExtentDirection, PartFeatureOperationEnum.kJoinOperation, FX64_Utility.T("Austritt", Lang.Tr("Exit")));
                part.Update();
                Describe(part.PropertySets, laser);
                Darken(app, part);
                // Silent mode is switched on only for the save, to suppress dialogs.
                app.SilentOperation = true;
                part.SaveAs(file, false);
            }
            finally
            {
                // Restores the setting and closes the part even if a step fails; Close(true) skips
                // the save prompt, since the file was already written.
                app.SilentOperation = silent;
                part.Close(true);
            }
        }

        private static void Extrude(PartComponentDefinition definition, PlanarSketch sketch, string distance, PartFeatureExtentDirectionEnum direction, PartFeatureOperationEnum operation, string name)
        {
            // The profile takes the sketch's closed loops, and the distance is a parameter
            // expression, so changing that parameter resizes the extrusion.
            ExtrudeDefinition extrusion = definition.Features.ExtrudeFeatures.CreateExtrudeDefinition(sketch.Profiles.AddForSolid(), operation);
            extrusion.SetDistanceExtent(distance, direction);
            definition.Features.ExtrudeFeatures.Add(extrusion).Name = name;
        }

        private static void Circle(Application app, PlanarSketch sketch, string expression, double value)
        {
            TransientGeometry geometry = app.TransientGeometry;
            // Initial radius value/20 turns a diameter in mm into a radius in cm: a 25 mm housing
            // starts at 1.25 cm. The circle is centred on the model origin.
            SketchCircle circle = sketch.SketchCircles.AddByCenterRadius(sketch.ModelToSketchSpace(geometry.CreatePoint(0, 0, 0)), value / 20);
            // Grounding the center keeps the circle on the axis once the diameter constraint
            // changes its size.
            sketch.GeometricConstraints.AddGround((SketchEntity)circle.CenterSketchPoint);
            // The text position value/15 only places the dimension label, while the expression
            // ties the diameter to the named parameter.
            sketch.DimensionConstraints.AddDiameter((SketchEntity)circle, geometry.CreatePoint2d(value / 15, value / 15), false).Parameter.Expression = expression;
        }

        private static bool IsExit(Face face)
        {
            // A planar face with a point within 1e-6 cm of X = 0. In the part built by Create,
            // that is the top face of the window.
            return face.Geometry is Plane && System.Math.Abs(face.PointOnFace.X) < 1e-6;
        }

        private static Face Native(FaceProxy face)
        {
            object value = face;
            // Proxies can wrap other proxies, for example through nested assemblies, so the loop
            // unwraps until it reaches the native face.
            while (value is FaceProxy proxy)
                value = proxy.NativeObject;
            return (Face)value;
        }

        private static void Describe(PropertySets sets, CatalogLaser laser)
        {
            try
            {
                // Errors in the properties are logged and do not stop Create, so the part is still
                // saved.
                PropertySet design = sets["Design Tracking Properties"];
                design["Part Number"].Value = laser.PartNumber;
                // Without a description, a text is built from the values, for example "Acme Laser
                // 632.8 nm, 1 mW".
                design["Description"].Value = (laser.Manufacturer + " " + (laser.Description != "" ? laser.Description : "Laser " + laser.Wavelength.ToString() + " nm, " + laser.Power.ToString() + " mW")).Trim();
                design["Vendor"].Value = laser.Manufacturer;
            }
            catch (System.Exception ex)
            {
                FX64_Utility.LogException(ex);
            }
        }

        private static void Darken(Application app, PartDocument document)
        {
            try
            {
                // Copies the first appearance named "Schwarz" or "Black" found in any library. If
                // there is none, the part keeps its default look, and errors are only logged.
                foreach (object libraryValue in app.AssetLibraries)
                    foreach (Asset appearance in ((AssetLibrary)libraryValue).AppearanceAssets)
                        if (appearance.DisplayName == "Schwarz" || appearance.DisplayName == "Black")
                        {
                            document.ActiveAppearance = appearance.CopyTo(document);
                            return;
                        }
            }
            catch (System.Exception ex)
            {
                FX64_Utility.LogException(ex);
            }
        }

        private static void Add(PartComponentDefinition definition, string name, double millimeters)
        {
            // Values are given in Inventor's internal unit, cm, while the unit string keeps mm for
            // display: 25 mm is stored as 2.5.
            definition.Parameters.UserParameters.AddByValue(name, millimeters / 10.0, "mm");
        }

        private static double Get(PartComponentDefinition definition, string name, double fallback)
        {
            try
            {
                // The value is converted back from cm to mm and rounded to 6 decimals, which
                // removes floating-point noise: 2.5 gives 25.
                return System.Math.Round(System.Convert.ToDouble(definition.Parameters.UserParameters[name].Value) * 10.0, 6);
            }
            catch (System.Exception ex)
            {
                // A missing or unreadable parameter is logged and the caller's default is
                // returned.
                FX64_Utility.LogException(ex);
                return fallback;
            }
        }
    }
}
