/*
 * Designs, builds and simulates a PV plant in the active Inventor assembly, and answers JSON
 * requests for these steps. PvCommands parses each request body into a JsonObject and copies its
 * keys onto a fresh PvDefinition and its nested mounting, module and electrics sets by reflection.
 * It then designs and builds the plant, or reads the plant already stored in the assembly, and
 * returns its results as a hand-built JSON string. The data classes hold every plant parameter and
 * go to and from XML through XmlSerializer. Create needs a saved assembly, and Simulate and Video
 * need a plant that PvBuilder.Read can find in it.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using Inventor;
using ralneDex.SolarField;
using RayTracerOpenCL;

namespace ralneDex.SolarPv {
    /// <summary>
    /// Entry points for the dialog and for JSON requests; each request method sets SolarText.German
    /// from the host language before any text is produced, so messages and file names follow the
    /// current language.
    /// </summary>
    internal static class PvCommands {
		internal static void ShowDialog()
		{
			//	Any instance that is still open is closed before a new one is
			//	shown with its owner.
			foreach (frmPvPlant open in System.Windows.Forms.Application.OpenForms.OfType<frmPvPlant>().ToList())
				open.Close();
			// Passing the main frame as owner keeps the form above the application window.
			new frmPvPlant().Show(FX64_Utility.InvMainFrame);
		}
		/// <summary>
		/// Saves the roof mesh and a local copy of the weather file, changes MeshFile and
		/// WeatherFile on the definition to point at them, and only then builds, so the stored
		/// definition refers to those files.
		/// </summary>
		internal static void Create(PvDefinition f, PvMesh mesh,
									Action<string> progress = null)
		{
			AssemblyDocument doc = PvBuilder.ActiveAssembly();
			// An assembly without a file name is refused, because the mesh is written into the
			// assembly's folder.
			if (doc == null || doc.FullFileName == "")
				throw new InvalidOperationException(SolarText.T(
					"Bitte zuerst die Baugruppe speichern.",
					Lang.Tr("Please save the assembly first.")));

			//	The mesh is stored beside the assembly and the weather file is
			//	copied into the output folder, so both move with the assembly
			//	they describe.
			if (f.Site == PvSite.Roof && mesh != null)
			{
				// The stored path is relative, so it stays valid when the assembly folder is
				// moved; the file itself is written under the assembly's directory.
				f.MeshFile = System.IO.Path.Combine(
					"FX64_OpticItems", "SolarPv", "building.pvmesh");
				mesh.Save(System.IO.Path.Combine(
					System.IO.Path.GetDirectoryName(doc.FullFileName), f.MeshFile));
			}
			if (!string.IsNullOrEmpty(f.WeatherFile))
			{
				string folder = PvBuilder.OutputFolder(FX64_Utility.T("Wetter", Lang.Tr("Weather")));
				string local = System.IO.Path.Combine(folder,
					System.IO.Path.GetFileName(f.WeatherFile));
				// Full paths are compared ignoring case, so a weather file already in the output
				// folder is not copied onto itself.
				if (!string.Equals(System.IO.Path.GetFullPath(local),
					System.IO.Path.GetFullPath(f.WeatherFile),
					StringComparison.OrdinalIgnoreCase))
				{
					System.IO.Directory.CreateDirectory(folder);
					// Overwrite is on, so an older file with the same name in the output folder is
					// replaced.
					System.IO.File.Copy(f.WeatherFile, local, true);
					f.WeatherFile = local;
				}
			}
			PvBuilder.Build(f, progress);
		}
		/// <summary>
		/// Runs the graphics restore once, about 500 ms later, on the UI thread through a WinForms
		/// timer.
		/// </summary>
		internal static void RestoreGraphicsLater()
		{
			System.Windows.Forms.Timer later = new System.Windows.Forms.Timer { Interval = 500 };
			later.Tick += delegate
			{
				// The timer is stopped and disposed first, so the tick cannot fire a second time
				// even if the restore throws.
				later.Stop();
				later.Dispose();
				try
				{
					// The language is read again at tick time because it may have changed since
					// the call was scheduled.
					SolarText.German = FX64_Utility.Language == "Deutsch";
					PvBuilder.RestoreGraphics(PvBuilder.ActiveAssembly());
				}
				catch (Exception ex)
				{
					// Nothing above a timer tick would catch an exception, so errors are logged
					// here and not rethrown.
					FX64_Utility.LogException(ex,
						"RestoreGraphicsLater",
						@"C:\Users\developer\source\repos\Project\SolarPv\PvCommands.cs", 62);
				}
			};
			later.Start();
		}
		//	---- JSON support -------------------------------------------------

		//	A parameter set is a flat JSON object whose keys match the fields
		//	of the definitions, ignoring case. Unknown keys are skipped, and
		//	nested objects (mounting, module, electrics) are applied to their
		//	own definitions.
		private static void Apply(object target, System.Text.Json.Nodes.JsonObject json)
		{
			foreach (System.Collections.Generic.KeyValuePair<string, System.Text.Json.Nodes.JsonNode> item in json)
			{
				// Only public fields are searched, so computed properties such as Efficiency or
				// DcFactor can never be set from JSON; the first field that matches ignoring case
				// is used.
				FieldInfo f = target.GetType().GetFields().FirstOrDefault(delegate(FieldInfo x)
				{ return string.Equals(x.Name, item.Key, StringComparison.OrdinalIgnoreCase); });
				// Unknown keys, JSON nulls and nested objects are skipped; nested objects are
				// applied separately by the caller.
				if (f == null || item.Value == null || item.Value is System.Text.Json.Nodes.JsonObject)
					continue;
				var CIN = System.Globalization.CultureInfo.InvariantCulture;
				// The node's text form is parsed per field type; a value that does not parse
				// throws and ends the whole request.
				string s = item.Value.ToString();
				object v;
				// Enums are parsed ignoring case, so "roof" gives PvSite.Roof. Any other field
				// type is read as an invariant double and converted, so "Across": 2.6 becomes 3
				// for an int field.
				if (f.FieldType == typeof(string)) v = s;
				else if (f.FieldType == typeof(DateTime)) v = DateTime.Parse(s, CIN);
				else if (f.FieldType == typeof(bool)) v = bool.Parse(s);
				else if (f.FieldType.IsEnum) v = Enum.Parse(f.FieldType, s, true);
				else v = Convert.ChangeType(double.Parse(s, CIN), f.FieldType, CIN);
				f.SetValue(target, v);
			}
		}
		/// <summary>
		/// An empty or blank body gives an empty object, so every parameter keeps its default; a
		/// body whose root is not an object fails at the cast.
		/// </summary>
		private static System.Text.Json.Nodes.JsonObject Parse(string body)
		{
			return string.IsNullOrWhiteSpace(body)
				? new System.Text.Json.Nodes.JsonObject()
				: (System.Text.Json.Nodes.JsonObject)System.Text.Json.Nodes.JsonNode.Parse(body);
		}
		/// <summary>
		/// Invariant G8 keeps a point as the decimal separator, as JSON needs, whatever the user's
		/// culture; 1234.56789 becomes "1234.5679".
		/// </summary>
		private static string N(double value)
		{
			return value.ToString("G8", System.Globalization.CultureInfo.InvariantCulture);
		}
		/// <summary>
		/// Produces a quoted, escaped JSON string literal; null is written as an empty string.
		/// </summary>
		private static string Quote(string text)
		{
			return System.Text.Json.Nodes.JsonValue.Create(text ?? "").ToJsonString();
		}
		/// <summary>
		/// The part of the result shared by Build and Simulate, without braces, which the callers
		/// add. Watts are turned into kW: 500 modules at 550 W give "kwp":275.
		/// </summary>
		private static string Result(PvDefinition f, PvInstant i)
		{
			return "\"tables\":" + f.Tables.Count
				+ ",\"modules\":" + f.ModuleCount
				+ ",\"kwp\":" + N(f.PeakPower / 1000.0)
				+ ",\"ac_kw\":" + N(i.Chain.Ac / 1000.0)
				+ ",\"dc_kw\":" + N(i.Chain.Dc / 1000.0)
				+ ",\"plane_w_m2\":" + N(i.PlaneIrradiance)
				+ ",\"shaded\":" + N(i.ShadedArea)
				+ ",\"cell_c\":" + N(i.CellTemperature)
				+ ",\"sun_azimuth\":" + N(i.Sun.Azimuth)
				+ ",\"sun_elevation\":" + N(i.Sun.Elevation);
		}
		/// <summary>
		/// Defaults come first, then top-level keys, then the nested sets. The plant is then
		/// designed and built, and the response carries design figures, yearly energy and timings.
		/// </summary>
		internal static string Build(string body)
		{
			System.Text.Json.Nodes.JsonObject json = Parse(body);
			SolarText.German = FX64_Utility.Language == "Deutsch";
			PvDefinition f = new PvDefinition();
			Apply(f, json);
			// Nested objects are applied only here, because Apply skips them at the top level.
			if (json["mounting"] is System.Text.Json.Nodes.JsonObject jm)
				Apply(f.Mounting, jm);
			if (json["module"] is System.Text.Json.Nodes.JsonObject jo)
				Apply(f.Module, jo);
			if (json["electrics"] is System.Text.Json.Nodes.JsonObject je)
				Apply(f.Electrics, je);

			// A missing "path" key yields null, and the current assembly is used.
			string path = (string)json["path"];
			if (!string.IsNullOrEmpty(path))
			{
				// The target folder is created before the new assembly is made at that path.
				System.IO.Directory.CreateDirectory(
					System.IO.Path.GetDirectoryName(path));
				frmSolarField.NewAssembly(path);
			}

			PvMesh mesh = null;
			// For a roof, selected faces in the active assembly become the surfaces. With no
			// selection, the surfaces and mesh of the plant already stored in the assembly are
			// reused; if there are none, the request fails.
			if (f.Site == PvSite.Roof)
			{
				AssemblyDocument doc = PvBuilder.ActiveAssembly();
				List<object> selected = doc.SelectSet.OfType<object>()
					.Where(o => o is Face).ToList();
				if (selected.Count == 0)
				{
					PvDefinition found = PvBuilder.Read(doc);
					if (found == null || found.Surfaces.Count == 0)
						throw new InvalidOperationException(
							"No roof faces selected.");
					f.Surfaces = found.Surfaces;
					mesh = PvBuilder.Mesh(doc, found);
				}
				else f.Surfaces = PvRoofReader.Surfaces(f, selected);
				// When no stored mesh was taken over, a building mesh is made from the surfaces.
				if (mesh == null) mesh = PvRoofReader.Building(f);
			}

			// One clock times both phases: design_s is the time up to the design, and build_s is
			// the remaining time.
			var clock = Stopwatch.StartNew();
			PvDesign d = PvDesigner.Design(f, mesh);
			double designed = clock.Elapsed.TotalSeconds;
			// The designed definition d.Field is built, not the request's f; the designer may have
			// changed pitch, tilt or tables.
			Create(d.Field, mesh);
			return "{\"ok\":true," + Result(d.Field, d.Instant)
				+ ",\"candidates\":" + d.Candidates
				+ ",\"energy_kwh\":" + N(d.Year.Energy)
				+ ",\"yield\":" + N(d.Year.SpecificYield)
				+ ",\"pr\":" + N(d.Year.PerformanceRatio)
				+ ",\"pitch\":" + N(d.Field.Mounting.Pitch)
				+ ",\"tilt\":" + N(d.Field.Mounting.Tilt)
				+ ",\"triangles\":" + (mesh == null ? 0 : mesh.Triangles)
				+ ",\"surfaces\":" + d.Field.Surfaces.Count
				+ ",\"notes\":" + Quote(string.Join(" | ", d.Notes))
				+ ",\"display\":" + Quote(d.Field.AsGraphics ? "graphics" : "parts")
				+ ",\"design_s\":" + N(designed)
				+ ",\"build_s\":" + N(clock.Elapsed.TotalSeconds - designed)
				+ "}";
		}
		/// <summary>
		/// Aligns the view for one instant, solves the plant at that time, saves pictures and
		/// returns the instant's results with timings and the file prefix.
		/// </summary>
		internal static string Simulate(string body)
		{
			System.Text.Json.Nodes.JsonObject json = Parse(body);
			AssemblyDocument doc = PvBuilder.ActiveAssembly();
			PvDefinition f = PvBuilder.Read(doc);
			if (f == null)
				throw new InvalidOperationException(
					"The active assembly has no PV plant.");
			SolarText.German = FX64_Utility.Language == "Deutsch";
			// "hour" is local clock time and is turned into UTC by subtracting UtcOffset. For
			// example, hour 14 with offset 2 gives 12:00 UTC on the plant's date. Without "hour"
			// the design time is used. The variable holds UTC despite its name.
			DateTime local = json["hour"] == null
				? f.DesignTimeUtc()
				: f.Date.Date.AddHours(double.Parse(json["hour"].ToString(),
					System.Globalization.CultureInfo.InvariantCulture) - f.UtcOffset);
			var clock = Stopwatch.StartNew();
			// Alignment runs and is timed before the simulator is made, so align_s and solve_s are
			// measured apart.
			PvBuilder.Align(local);
			double aligned = clock.Elapsed.TotalSeconds;
			PvSimulator sim = new PvSimulator(f, PvBuilder.Mesh(doc, f));
			PvInstant i = sim.At(local);
			double solved = clock.Elapsed.TotalSeconds - aligned;
			string folder = PvBuilder.OutputFolder(FX64_Utility.T("Ergebnisse", Lang.Tr("Results")));
			// The offset is added back so files are named by local time; 12:00 UTC with offset 2
			// gives the suffix _1400.
			string prefix = System.IO.Path.Combine(folder,
				local.AddHours(f.UtcOffset).ToString("yyyy-MM-dd_HHmm"));
			PvPictures.Save(prefix, f, i, null);
			return "{\"ok\":true," + Result(f, i)
				+ ",\"align_s\":" + N(aligned)
				+ ",\"solve_s\":" + N(solved)
				+ ",\"folder\":" + Quote(prefix) + "}";
		}
		internal static string Video(string body)
		{
			System.Text.Json.Nodes.JsonObject json = Parse(body);
			AssemblyDocument doc = PvBuilder.ActiveAssembly();
			PvDefinition f = PvBuilder.Read(doc);
			if (f == null)
				throw new InvalidOperationException(
					"The active assembly has no PV plant.");
			SolarText.German = FX64_Utility.Language == "Deutsch";
			// Defaults are set first and the JSON is applied after them, so any public field of
			// VideoOptions in the body, including Date and View, overrides them.
			VideoOptions options = new VideoOptions();
			options.Date = PvOutput.VideoDate(f);
			// Ground plants default to the close-up view; roofs keep the current view.
			options.View = f.Site == PvSite.Ground
				? SolarViewpoint.CloseUp : SolarViewpoint.Current;
			Apply(options, json);
			var clock = Stopwatch.StartNew();
			string file = PvOutput.RecordVideo(options);
			return "{\"ok\":true,\"file\":" + Quote(file)
				+ ",\"frames\":" + options.FrameCount
				+ ",\"total_s\":" + N(clock.Elapsed.TotalSeconds) + "}";
		}
		internal static string Report(string body)
		{
			System.Text.Json.Nodes.JsonObject json = Parse(body);
			SolarText.German = FX64_Utility.Language == "Deutsch";
			var clock = Stopwatch.StartNew();
			string file;
			// The report is disposed when Run returns or throws. "list" is optional, and a missing
			// key means false.
			using (var report = PvOutput.PrepareReport((string)json["file"]))
				file = report.Run(json["list"] != null
					&& bool.Parse(json["list"].ToString()));
			return "{\"ok\":true,\"file\":" + Quote(file)
				+ ",\"total_s\":" + N(clock.Elapsed.TotalSeconds) + "}";
		}
	}


    /// <summary>
    /// Data sheet of one module type, with a default of 550 W on 2.278 × 1.134 m.
    /// </summary>
    public class PvModule {
        public string Name = FX64_Utility.T("Typmodul 550 Wp", Lang.Tr("Standard module 550 Wp"));
        public double Power = 550.0;
        public double Length = 2.278, Width = 1.134;
        /// <summary>
        /// Derived as power over area at 1000 W/m²; the defaults give 550 / 2583.25 ≈ 0.213.
        /// </summary>
        public double Efficiency { get { return Power / (1000.0 * Length * Width); } }
        public double TemperatureCoefficient = -0.35;
        public int Substrings = 3;                              // bypass diodes
        public double AngleLoss = 0.05;
        public double HeatU0 = 25.0, HeatU1 = 6.84;
    }


    /// <summary>
    /// Loss settings in percent between the DC array and the AC output.
    /// </summary>
    public class PvElectrics {
        /// <summary>
        /// Multiplies the DC-side losses as independent factors; the defaults give 0.98 × 0.98 ×
        /// 0.98 × 0.995 × 0.985 × 0.99 ≈ 0.913. AcLoss and InverterEfficiency are not part of this
        /// factor.
        /// </summary>
        public double DcFactor {
            get {
                return (1.0 - Soiling / 100.0) * (1.0 - Mismatch / 100.0)
                     * (1.0 - DcWiring / 100.0) * (1.0 - Connections / 100.0)
                     * (1.0 - InitialDegradation / 100.0)
                     * (1.0 - Tolerance / 100.0);
            }
        }
        public double DcAcRatio = 1.20;
        public double InverterEfficiency = 98.0;     // %
        public double Soiling = 2.0;                 // % of losses
        public double Mismatch = 2.0;
        public double DcWiring = 2.0;
        public double Connections = 0.5;
        public double InitialDegradation = 1.5;
        public double Tolerance = 1.0;
        public double AcLoss = 1.0;                  // %
    }


    /// <summary>
    /// Table layout for one mounting kind; PvDefinition keeps four of these, one per PvMount value.
    /// </summary>
    public class PvMounting {
        public int Across = 2;          // modules next to each other
        public int Along = 12;          // modules one above the other
        public bool Portrait = true;    // long side along the slope
        public double Tilt = 30.0;      // [deg] of the fixed array
        public double Azimuth = 180.0;  // [deg] of the fixed array
        public double Pitch = 8.0;      // [m] across the slope / rows
        public double PitchAlong = 0.3; // [m] along the row, between tables
        public double Height = 0.8;     // [m] of the underside of the module
        public double MaxAngle = 60.0;  // largest rotation [deg]
        public bool Backtracking = true;
    }


    /// <summary>
    /// A roof face as an outline with optional holes; the normal defaults to straight up.
    /// </summary>
    public class PvSurface {
        public string Name = "";
        public List<PvPoint> Outline = new List<PvPoint>();
        public List<List<PvPoint>> Holes = new List<List<PvPoint>>();
        public PvPoint Normal = new PvPoint(0, 0, 1);
    }


    /// <summary>
    /// Points are written as XML attributes; the parameterless constructor lets XmlSerializer
    /// create them.
    /// </summary>
    public class PvPoint {
        [System.Xml.Serialization.XmlAttribute] public double X;
        [System.Xml.Serialization.XmlAttribute] public double Y;
        [System.Xml.Serialization.XmlAttribute] public double Z;
        public PvPoint() { }
        public PvPoint(double x, double y, double z) { X = x; Y = y; Z = z; }
        public PvPoint(Vec3 v) : this(v.X, v.Y, v.Z) { }
        public Vec3 ToVector() { return new Vec3(X, Y, Z); }
    }


    /// <summary>
    /// One placed table; its module count is Along × Across.
    /// </summary>
    public class PvTable {
        [System.Xml.Serialization.XmlAttribute] public double X;
        [System.Xml.Serialization.XmlAttribute] public double Y;
        [System.Xml.Serialization.XmlAttribute] public double Z;     // underside, m
        [System.Xml.Serialization.XmlAttribute] public int Row;
        [System.Xml.Serialization.XmlAttribute] public int Group;
        [System.Xml.Serialization.XmlAttribute] public int Along;   // modules up the slope
        [System.Xml.Serialization.XmlAttribute] public int Across;
        [System.Xml.Serialization.XmlAttribute] public double Tilt;
        [System.Xml.Serialization.XmlAttribute] public double Azimuth;// degrees
        public int Modules { get { return Along * Across; } }
        public Vec3 Center { get { return new Vec3(X, Y, Z); } }
    }


    /// <summary>
    /// Complete plant description, stored as XML. The four mounting sets keep their own values, and
    /// Mount selects which one the layout uses.
    /// </summary>
    public class PvDefinition {
        public string Name = FX64_Utility.T("PV-Anlage", Lang.Tr("PV plant"));
        public PvSite Site;
        public double Slope = 0.0;               // [deg]
        public bool ModelUpY = false;            //  true when the model uses Y = up

        // ---- site -----------------------------------------------------------
        public double Latitude = 37.4421;
        public double Longitude = -6.2565;
        public double Altitude = 60.0;           // [m]
        public double UtcOffset = 2.0;           // [h]
        public DateTime Date = new DateTime(2026, 06, 21);
        public bool AtSolarNoon = true;          // the design time is solar noon
        public double TimeOfDay = 12.0;          // used when not
        public string WeatherFile = "";          // TMY/PVGIS; empty = clear sky
        public double Turbidity = 3.0;           // Linke, only without weather file
        public double AirTemperature = 20.0;
        public double Wind = 1.5;                // [m/s]
        public double ModelNorth = 0;            //  model azimuth of geographic N
        public double Albedo = 0.20;
        public PvMount Mount;

        // ---- sizing ---------------------------------------------------------
        public PvSizing Sizing;
        public double Width = 120.0, Length = 80.0;  // [m], field
        public double SlopeAzimuth = 180.0;          // which way the slope leans
        public double Margin = 1.0;                  // [m] inside the fence / roof
        public List<PvSurface> Surfaces = new List<PvSurface>();
        public bool RaisedOnFlatRoof = true;
        public double RoofGap = 0.12;            // [m] under the module on a slab
        public string MeshFile = "";             // roof-relief mesh of the building
        public double AutoPitchLoss = 0;         //  >0: pitch ratio chosen from this loss
        public bool AutoTilt = false;            //  optimum tilt for the annual yield

        // ---- layout ---------------------------------------------------------
        public PvMounting Fixed = new PvMounting();
        public PvMounting EastWest = new PvMounting {
            Across = 1, Along = 12, Portrait = true,
            Tilt = 12.0, Azimuth = 90.0, Pitch = 5.4, Height = 0.4 };
        public PvMounting Single = new PvMounting {
            Across = 1, Along = 24, Portrait = true, Azimuth = 0.0,
            Pitch = 6.0, Height = 1.8, MaxAngle = 60.0 };
        public PvMounting Dual = new PvMounting { Across = 3, Along = 6, Portrait = true,
            Pitch = 14.0, PitchAlong = 13.0, Height = 4.2, MaxAngle = 80.0 };
        /// <summary>
        /// PvMount.Fixed and any value not listed fall back to the Fixed set.
        /// </summary>
        public PvMounting Mounting {
            get {
                switch (Mount) {
                    case PvMount.EastWest: return EastWest;
                    case PvMount.SingleAxis: return Single;
                    case PvMount.DualAxis: return Dual;
                    default: return Fixed;
                }
            }
        }
        public bool Tracking {
            get { return Mount == PvMount.SingleAxis || Mount == PvMount.DualAxis; }
        }
        /// <summary>
        /// In portrait the module length counts in the Across direction and its width in the Along
        /// direction. Two modules across in portrait give 2 × 2.278 = 4.556 m, which the pitch
        /// checks use.
        /// </summary>
        public double ModuleAcross { get { return Mounting.Portrait ? Module.Length : Module.Width; } }
        public double ModuleAlong { get { return Mounting.Portrait ? Module.Width : Module.Length; } }

        // ---- module and electrics -----------------------------------------
        public PvModule Module = new PvModule();
        public PvElectrics Electrics = new PvElectrics();
        public int Modules = 500;
        public double PowerKwp = 250.0;
        /// <summary>
        /// Counts modules over the placed tables, so it is 0 until a layout exists; the Modules
        /// field is only the sizing target.
        /// </summary>
        public int ModuleCount { get { int n = 0; foreach (PvTable t in Tables) n += t.Modules; return n; } }
        public double PeakPower { get { return ModuleCount * Module.Power; } }
        public List<PvTable> Tables = new List<PvTable>();
        // How a computed plant is shown: in automatic mode, a plant with more
        // tables than this is drawn as graphics instead of parts.
        public const int PartsLimit = 150;
        public PvDisplay Display;
        /// <summary>
        /// In automatic mode, 151 tables are drawn as graphics and 150 as parts.
        /// </summary>
        public bool AsGraphics {
            get { return Display == PvDisplay.Graphics
                || (Display == PvDisplay.Automatic && Tables.Count > PartsLimit); } }
        /// <summary>
        /// Without solar noon, local TimeOfDay minus UtcOffset gives UTC; 10.5 h with offset 2
        /// gives 08:30 UTC.
        /// </summary>
        public DateTime DesignTimeUtc()
        {
            return AtSolarNoon
                ? SunPosition.SolarNoon(Date, Longitude)
                : Date.Date.AddHours(TimeOfDay - UtcOffset);
        }

        /// <summary>
        /// Height of the sloped ground plane, 0 at the origin, falling toward SlopeAzimuth. With
        /// azimuth 180 and a 5° slope, the point y = 10 lies 10 × tan 5° ≈ 0.87 m higher. Roofs and
        /// flat ground give 0.
        /// </summary>
        public double Ground(double x, double y)
        {
            if (Site != PvSite.Ground || Slope == 0) return 0;
            double a = SlopeAzimuth * Math.PI / 180.0;
            return -(x * Math.Sin(a) + y * Math.Cos(a))
                 * Math.Tan(Slope * Math.PI / 180.0);
        }
        /// <summary>
        /// Unit normal of the plane used by Ground, tilted by the slope toward SlopeAzimuth; for
        /// roofs or zero slope it is (0, 0, 1).
        /// </summary>
        public Vec3 GroundNormal()
        {
            double a = SlopeAzimuth * Math.PI / 180.0;
            double s = (Site == PvSite.Ground ? Slope : 0) * Math.PI / 180.0;
            return new Vec3(Math.Sin(s) * Math.Sin(a), Math.Sin(s) * Math.Cos(a),
                            Math.Cos(s));
        }

        /// <summary>
        /// Returns the first failing rule as a localized message, or null when all pass, so the
        /// order of checks decides which message the user sees.
        /// </summary>
        public string Check() {
            Func<string, string, string> T = SolarText.T;
            PvMounting m = Mounting;
            if (Math.Abs(Latitude) > 89 || Math.Abs(Longitude) > 180)
                return T("Breite höchstens ±89°, Länge höchstens ±180°.", Lang.Tr("Latitude up to ±89°, longitude up to ±180°."));
            if (Site == PvSite.Ground && (Width <= 5 || Length <= 5 || Width > 5000 || Length > 5000))
                return T("Feldmaße zwischen 5 und 5000 m.", Lang.Tr("Field dimensions between 5 and 5000 m."));
            if (Site == PvSite.Roof && Surfaces.Count == 0)
                return T("Bitte zuerst Dachflächen auswählen.", Lang.Tr("Please select roof faces first."));
            if (Slope < 0 || Slope > 40)
                return T("Hangneigung zwischen 0 und 40°.", Lang.Tr("Slope between 0 and 40°."));
            if (Module.Power <= 0 || Module.Length <= 0.2 || Module.Width <= 0.2
                || Module.Length > 5 || Module.Width > 5)
                return T("Moduldaten prüfen (Leistung und Maße).", Lang.Tr("Check the module data (power and size)."));
            if (Module.Substrings < 1 || Module.Substrings > 12)
                return T("1 bis 12 Teilstränge je Modul.", Lang.Tr("1 to 12 substrings per module."));
            if (m.Across < 1 || m.Across > 12 || m.Along < 1 || m.Along > 120)
                return T("Module je Tisch: quer 1 bis 12, längs 1 bis 120.", Lang.Tr("Modules per table: across 1 to 12, along 1 to 120."));
            if (m.Tilt < 0 || m.Tilt > 90)
                return T("Neigung zwischen 0 und 90°.", Lang.Tr("Tilt between 0 and 90°."));
            if (m.Pitch <= 0.2 || m.Pitch > 100)
                return T("Reihenabstand zwischen 0,2 und 100 m.", Lang.Tr("Row pitch between 0.2 and 100 m."));
            if (m.Height < 0 || m.Height > 30)
                return T("Höhe zwischen 0 und 30 m.", Lang.Tr("Height between 0 and 30 m."));
            double useAcross = m.Across * ModuleAcross;
            // On the ground, when AutoPitchLoss is positive, the pitch is chosen by the design, so
            // the pitch checks are skipped; on roofs the given pitch is always checked.
            bool pitchGiven = AutoPitchLoss <= 0 || Site == PvSite.Roof;
            // A fixed row needs a pitch of at least its projected depth. Two modules at 30° give
            // 4.556 × cos 30° ≈ 3.95 m, so the default 8 m passes. The 1e-9 tolerance accepts a
            // pitch equal to the depth despite rounding.
            if (pitchGiven && Mount == PvMount.Fixed
                && m.Pitch < useAcross * Math.Cos(m.Tilt * Math.PI / 180.0) - 1e-9)
                return T("Der Reihenabstand ist kleiner als die Tiefe der Reihe.", Lang.Tr("The row pitch is smaller than the row depth."));
            // An east-west double row needs twice the depth. With the defaults this is 2 × 2.278 ×
            // cos 12° ≈ 4.46 m, below the 5.4 m pitch.
            if (pitchGiven && Mount == PvMount.EastWest
                && m.Pitch < 2 * useAcross * Math.Cos(m.Tilt * Math.PI / 180.0) - 1e-9)
                return T("Der Reihenabstand ist kleiner als die Breite der Doppelreihe.", Lang.Tr("The pitch is smaller than the width of the double row."));
            if (Mount == PvMount.SingleAxis) {
                if (pitchGiven && m.Pitch < useAcross)
                    return T("Der Achsabstand muss mindestens die Tischbreite sein.", Lang.Tr("The axis spacing must be at least the table width."));
                //  A table rotating about its centre must clear the ground.
                double c = m.Across * ModuleAcross;
                // The axis must exceed half the table width times sin(MaxAngle), plus 0.1 m. The
                // single-axis defaults give 1.139 × sin 60° + 0.1 ≈ 1.09 m, below their 1.8 m
                // height.
                if (m.Height < c / 2 * Math.Sin(m.MaxAngle * Math.PI / 180.0) + 0.1)
                    return T(
						"Die Achse liegt zu tief: Der Tisch stößt beim Drehen an den Boden.",
						Lang.Tr("The axis is too low: the table would touch the ground."));
            }
            if (Mount == PvMount.DualAxis) {
                double c = m.Across * ModuleAcross;
                // The dual-axis defaults give 3.417 × sin 80° + 0.1 ≈ 3.47 m against a 4.2 m pivot
                // height.
                if (m.Height < c / 2 * Math.Sin(m.MaxAngle * Math.PI / 180.0) + 0.1)
                    return T(
						"Der Drehpunkt liegt zu tief: Der Tisch stößt an den Boden.",
						Lang.Tr("The pivot is too low: the table would touch the ground."));
                // The default dual table needs 6 × 1.134 = 6.80 m along, and its PitchAlong is 13
                // m.
                if (m.PitchAlong < m.Along * ModuleAlong)
                    return T(
						"Der Abstand Ost-West muss mindestens die Tischlänge sein.",
						Lang.Tr("The east-west spacing must be at least the table length."));
            }
            // This range check runs after the clearance checks that already used MaxAngle.
            if (m.MaxAngle < 1 || m.MaxAngle > 90)
                return T("Größter Winkel zwischen 1 und 90°.", Lang.Tr("Largest angle between 1 and 90°."));
            if (Albedo < 0 || Albedo > 1)
                return T("Albedo zwischen 0 und 1.", Lang.Tr("Albedo between 0 and 1."));
            if (Turbidity < 1 || Turbidity > 10)
                return T("Linke-Trübung zwischen 1 und 10.", Lang.Tr("Linke turbidity between 1 and 10."));
            if (Electrics.DcAcRatio < 0.5 || Electrics.DcAcRatio > 3)
                return T("DC/AC-Verhältnis zwischen 0,5 und 3.", Lang.Tr("DC/AC ratio between 0.5 and 3."));
            if (Electrics.InverterEfficiency < 50 || Electrics.InverterEfficiency > 100)
                return T("Wechselrichterwirkungsgrad zwischen 50 und 100 %.", Lang.Tr("Inverter efficiency between 50 and 100 %."));
            if (Sizing == PvSizing.Modules && Modules < 1)
                return T("Mindestens ein Modul.", Lang.Tr("At least one module."));
            if (Sizing == PvSizing.Power && PowerKwp <= 0)
                return T("Die Zielleistung muss größer als 0 sein.", Lang.Tr("The target power must exceed 0."));
            // The file is checked on disk when Check runs; an empty name means clear-sky operation
            // and is not checked.
            if (!string.IsNullOrEmpty(WeatherFile) && !System.IO.File.Exists(WeatherFile))
                return T("Wetterdatei nicht gefunden: ", Lang.Tr("Weather file not found: ")) + WeatherFile;
            return null;
        }
        /// <summary>
        /// XmlSerializer writes public fields and read-write properties only, so derived values
        /// such as Mounting, ModuleCount or AsGraphics are recomputed after loading.
        /// </summary>
        public string ToXml()
        {
            using (StringWriter s = new StringWriter()) {
                new XmlSerializer(typeof(PvDefinition)).Serialize(s, this);
                return s.ToString();
            }
        }
        public static PvDefinition FromXml(string xml)
        {
            using (StringReader s = new StringReader(xml))
                return (PvDefinition)new XmlSerializer(typeof(PvDefinition)).Deserialize(s);
        }
    }


    /// <summary>
    /// Result of one design run: the designed definition, the candidate count, one instant, a day
    /// series, the yearly figures and notes, which Build joins with " | ".
    /// </summary>
    public sealed class PvDesign {
        public PvDefinition Field;
        public int Candidates;
        public PvInstant Instant;
        public List<DaySample> Day;
        public PvYear Year;
        public List<string> Notes = new List<string>();
    }

}
