/*
 * Builds a heliostat solar field inside the active Inventor assembly and keeps its definition and
 * alignment time as attributes on that assembly. Build makes or reuses one part file per shape,
 * places them as grounded occurrences in a single transaction, and tags each occurrence with its
 * role so DeleteField, HasMirrorParts and MirrorSet can find them again. Align, RestoreGraphics
 * and the display methods later read the stored definition back and change the scene through
 * Change, which wraps each edit in an abortable transaction. Quiet raises a shared counter that
 * Busy reports, and Change and Build hold it open while they edit the document.
 */
using System;
using System.IO;
using System.Linq;
using Inventor;
using Color = System.Drawing.Color;
using File = System.IO.File;
using Path = System.IO.Path;

namespace ralneDex.SolarField
{
	/// <summary>Writes the field into the active assembly: one part per component, placed in the assembly. The component tree is the geometry, not an export from it.</summary>
	internal static class SolarFieldBuilder
	{
		/// <summary>
		/// Name of the attribute set used both on the assembly, for the definition and time, and on
		/// each placed occurrence, for its role.
		/// </summary>
		private const string SetName = "FX64_SolarField";
		private const string DefinitionName = "Definition";
		private const string TimeName = "Time";
		private const string PartAttribute = "FX64_SolarField_Part";
		/// <summary>
		/// Nesting depth of open Quiet scopes; Busy is true while it is above zero.
		/// </summary>
		private static int _quiet;
		private static Inventor.Application App => FX64_Utility.InvApp;

		/// <summary>True while our own work is going on.</summary>
		internal static bool Busy => _quiet > 0;

		/// <summary>
		/// Each call must be disposed once; nested scopes keep Busy true until the outermost one is
		/// disposed.
		/// </summary>
		internal static IDisposable Quiet()
		{
			_quiet++;
			return new Silence();
		}

		private sealed class Silence : IDisposable
		{
			private bool _done;

			public void Dispose()
			{
				// A second Dispose does nothing, so the counter cannot drop below the number of
				// scopes still open.
				if (_done) return;
				_done = true;
				_quiet--;
			}
		}

		public static AssemblyDocument ActiveAssembly()
		{
			return App.ActiveDocument as AssemblyDocument;
		}

		public static bool IsSolarField(AssemblyDocument assembly)
		{
			// Null-safe: returns false when no assembly document is active.
			return assembly != null && assembly.AttributeSets.get_NameIsUsed(SetName);
		}

		public static FieldDefinition Read(AssemblyDocument assembly)
		{
			// Returns null when the assembly carries no field set or when the set has no
			// definition attribute yet.
			if (!IsSolarField(assembly)) return null;
			var set = assembly.AttributeSets.get_Item(SetName);
			if (!set.get_NameIsUsed(DefinitionName)) return null;
			return FieldDefinition.FromXml((string)set.get_Item(DefinitionName).Value);
		}

		private static void Write(AssemblyDocument assembly, FieldDefinition field)
		{
			// Creates the attribute set on first save and reuses it afterwards, so the definition
			// is updated in place rather than added twice.
			var set = assembly.AttributeSets.get_NameIsUsed(SetName)
				? assembly.AttributeSets.get_Item(SetName)
				: assembly.AttributeSets.Add(SetName, false);
			var xml = field.ToXml();
			if (set.get_NameIsUsed(DefinitionName)) set.get_Item(DefinitionName).Value = xml;
			else set.Add(DefinitionName, ValueTypeEnum.kStringType, xml);
		}

		private static void ShowOverview(FieldDefinition f)
		{
			View view = App.ActiveView;
			if (view == null) return;
			try
			{
				using (var camera = new SolarCamera())
				{
					// The aspect ratio comes from the view's pixel size, so the field is framed to
					// fit the window shape.
					camera.Frame(f, SolarViewpoint.SouthEast, (double)view.Width / view.Height, SolarScene.DayPath(f, f.Date));
					camera.Keep();
					// The framed camera becomes the Home view as well as the current one.
					view.SetCurrentAsHome(false);
				}
			}
			catch (Exception exc)
			{
				FX64_Utility.LogException(exc);
				// If framing fails, the error is logged and the view falls back to fitting all
				// geometry.
				view.Fit(true);
			}
		}

		private static void WriteTime(AssemblyDocument assembly, DateTime utc)
		{
			var set = assembly.AttributeSets.get_NameIsUsed(SetName)
				? assembly.AttributeSets.get_Item(SetName)
				: assembly.AttributeSets.Add(SetName, false);
			// The "s" format with the invariant culture round-trips exactly through the
			// DateTime.Parse call in AlignedTime.
			var text = utc.ToString("s", System.Globalization.CultureInfo.InvariantCulture);
			if (set.get_NameIsUsed(TimeName)) set.get_Item(TimeName).Value = text;
			else set.Add(TimeName, ValueTypeEnum.kStringType, text);
		}

		private static DateTime AlignedTime(AssemblyDocument assembly, FieldDefinition f)
		{
			var set = assembly.AttributeSets.get_Item(SetName);
			// A field that has never been aligned falls back to its design time.
			if (!set.get_NameIsUsed(TimeName)) return f.DesignTimeUtc();
			return DateTime.Parse((string)set.get_Item(TimeName).Value,
				System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>The field is saved with the assembly.</summary>
		public static void RestoreGraphics(AssemblyDocument assembly)
		{
			FieldDefinition field = Read(assembly);
			// Nothing to restore when there is no field, no heliostats, or the sun is already
			// drawn in this session.
			if (field == null || field.Heliostats.Count == 0 || SolarScene.HasSun(assembly)) return;

			DateTime utc = AlignedTime(assembly, field);
			SunState sun = SunPosition.At(utc, field.Latitude, field.Longitude);
			// Dirty is captured before drawing so that redrawing display graphics does not mark
			// the document as changed.
			var dirty = assembly.Dirty;
			bool drawHeliostats = field.AsGraphics && !HasMirrorParts(assembly); // an aligned heliostat field must not be drawn again on top of itself
			Change(assembly, "LS Solar Graphics", () =>
			{
				if (drawHeliostats) SolarScene.ShowHeliostats(assembly, field, sun);
				// The sun path is drawn for the local date: for example, 23:00 UTC with UtcOffset
				// 2 gives 01:00 on the following local day.
				SolarScene.ShowSunPath(assembly, field, SolarScene.DayPath(field, utc.AddHours(field.UtcOffset).Date));
				SolarScene.ShowSun(assembly, field, sun);
			});
			var view = App.ActiveView;
			// A camera whose up vector points clearly downward is reframed to the south-east
			// overview.
			if (view != null && view.Camera.UpVector.Z < -0.1) ShowOverview(field);
			if (!dirty) assembly.Dirty = false; // just a display, not a document change
			App.ActiveView?.Update();
		}

		/// <summary>Creates the parts in FX64_OpticItems\SolarField and places them in the active assembly.</summary>
		public static void Build(FieldDefinition f, Action<string> progress = null)
		{
			AssemblyDocument assembly = ActiveAssembly();
			// Build needs a saved assembly because the part files are written to a folder next to
			// it.
			if (assembly == null) throw new InvalidOperationException(SolarText.T("Keine Baugruppe aktiv.", Lang.Tr("No active assembly.")));
			if (assembly.FullFileName == "") throw new InvalidOperationException(SolarText.T("Bitte zuerst die Baugruppe speichern.", Lang.Tr("Please save the assembly first.")));
			if (f.Heliostats.Count == 0) throw new InvalidOperationException(SolarText.T("Das Feld ist noch nicht ausgelegt.", Lang.Tr("The field has not been laid out.")));

			// Part files are cached here by name, so an existing file with the same dimensions is
			// reused rather than rebuilt.
			string folder = Path.Combine(Path.GetDirectoryName(assembly.FullFileName), "FX64_OpticItems", "SolarField");
			Directory.CreateDirectory(folder);

			ComponentOccurrences occurrences = assembly.ComponentDefinition.Occurrences;
			// The previous SilentOperation and ScreenUpdating settings are restored in the finally
			// block, even if the build fails.
			bool silent = App.SilentOperation;
			bool showing = App.ScreenUpdating;
			using (Quiet())
			try
			{
				App.SilentOperation = true;
				if (progress != null) progress.Invoke(SolarText.T("Bauteile anlegen", Lang.Tr("Creating parts")));

				bool asGraphics = f.AsGraphics; // graphic entities are much faster for huge fields
				// Metres to centimetres for Box; the negative thickness makes the glass run from
				// -thickness up to z = 0.
				double got = f.MirrorWidth * 100, go = f.MirrorHeight * 100, att = f.MirrorThickness * 100;
				// In graphics mode no mirror or pylon parts are created and those file paths stay
				// null.
				string mirrorFile = asGraphics ? null : Part(folder, "Heliostatspiegel_" + Size(f.MirrorWidth, f.MirrorHeight, f.MirrorThickness),
					(d, g) => Box(d, g, got, go, -att, 0), HeliostatMesh.MirrorColor, 0.7); // the glass lies below the mirror face
				string pylonFile = asGraphics ? null : Part(folder, "Stuetze_" + Size(f.PylonHeight), (d, g) => Cylinder(d, g, f.PylonRadius * 100, f.PylonHeight * 100), HeliostatMesh.PylonColor, 0.3);
				// The ground box runs from -20 cm to -1 cm, so its top lies 1 cm below the mirrors
				// and pylons that stand at z = 0.
				string groundFile = Part(folder, "Gelaende_dunkel_" + Size(f.Width, f.Length), (d, g) => Box(d, g, f.Width * 100, f.Length * 100, -20, -1), Color.FromArgb(40, 42, 46), 0);
				// Example: a receiver 100 m above ground and 10 m long gives a 95 m tower, and the
				// receiver, extruded upward from 95 m, is centred at 100 m.
				double towerHeight = f.ReceiverHeightAboveGround - f.ReceiverLength / 2; // the receiver sits on top of the tower
				// The tower part is skipped when TowerDiameter is zero; diameter times 50 is the
				// radius in centimetres, so 8 m becomes 400 cm.
				string towerFile = f.TowerDiameter > 0 ? Part(folder, "Turmschaft_" + Size(f.TowerDiameter, towerHeight),
					(d, g) => Cylinder(d, g, f.TowerDiameter * 50, towerHeight * 100), Color.FromArgb(185, 180, 170), 0.1) : null;
				// Matte dark, to match the scene.
				string pipeFile = Part(folder, "Empfaengerzylinder_" + Size(f.ReceiverDiameter, f.ReceiverLength),
					(d, g) => Cylinder(d, g, f.ReceiverDiameter * 50, f.ReceiverLength * 100), Color.FromArgb(18, 18, 20), 0);
				// Example: a 500 x 800 m field gives 500 / 25 = 20 m; a 60 x 80 m field gives 2.4
				// m, which is raised to 4 m.
				double arrow = Math.Max(4, Math.Min(f.Width, f.Length) / 25) / 1; // about 1/25 of the field, at least 4 m
				string northFile = Part(folder, "Nordpfeil_rot_" + Size(arrow), (d, g) => Arrow(d, g, arrow * 100), Color.FromArgb(210, 45, 35), 0);

				// All part files already exist on disk at this point; only the assembly edits
				// below are covered by this transaction.
				Transaction transaction = App.TransactionManager.StartTransaction((_Document)assembly, "LS Solar Field");
				try
				{
					App.ScreenUpdating = false;
					SolarScene.Clear(assembly);
					// The old scene graphics and every tagged occurrence are removed first, so a
					// rebuild does not add a second copy of the field.
					DeleteField(assembly, progress);

					Add(occurrences, groundFile, Translation(0, 0, 0), "Ground");
					// The arrow starts one arrow length inside the north edge and its tip reaches
					// 0.8 of that length, so it stays within the field.
					Add(occurrences, northFile, Translation(0, f.Length / 2 - arrow, 0), "North");
					if (towerFile != null) Add(occurrences, towerFile, Translation(f.TowerX, f.TowerY, 0), "Tower");
					// The receiver stands on the tower axis, with its base at the top of the tower
					// shaft.
					Add(occurrences, pipeFile, Translation(f.TowerX, f.TowerY, towerHeight), "Receiver:0");

					DateTime utc = f.DesignTimeUtc(); // the time the field is aligned for
					SunState sun = SunPosition.At(utc, f.Latitude, f.Longitude);
					if (asGraphics)
					{
						if (progress != null) progress.Invoke(SolarText.T("Heliostaten zeichnen", Lang.Tr("Drawing the heliostats")));
						SolarScene.ShowHeliostats(assembly, f, sun);
					}
					else AddHeliostats(assembly, f, sun, mirrorFile, pylonFile, progress);

					if (progress != null) progress.Invoke(SolarText.T("Sonne zeichnen", Lang.Tr("Drawing the sun")));
					SolarScene.ShowSunPath(assembly, f, SolarScene.DayPath(f, f.Date));
					SolarScene.ShowSun(assembly, f, sun);
					// The definition and the alignment time are stored inside the same
					// transaction, so an abort leaves the attributes unchanged as well.
					Write(assembly, f);
					WriteTime(assembly, utc);
					transaction.End();
				}
				catch { transaction.Abort(); throw; }
				assembly.Update2(true);
			}
			finally { App.ScreenUpdating = showing; App.SilentOperation = silent; }
			// Refreshing the browser is best effort; an error is logged and the build still counts
			// as done.
			try
			{
				var dialog = FX64_Utility.LambdaSpectApplication.BrowserDialog;
				if (dialog != null && !dialog.IsDisposed) dialog.RefreshBrowser();
			}
			catch (Exception exc)
			{
				FX64_Utility.LogException(exc);
			}
			ShowOverview(f);
		}

		/// <summary>Estimated seconds to build a field of the given number of heliostats as parts.</summary>
		internal static double PartsSeconds(int count)
		{
			// Grows quadratically with the count: 1000 heliostats give 15 + 13.4 = 28.4 s, and
			// 2000 give 30 + 53.6 = 83.6 s.
			return 0.015 * count + 0.0000134 * count * count;
		}

		/// <summary>
		/// Expects at least one heliostat, which Build checks, because the mirror face is read from
		/// the first placed mirror.
		/// </summary>
		private static void AddHeliostats(AssemblyDocument assembly, FieldDefinition f, SunState sun,
			string mirrorFile, string pylonFile, Action<string> progress)
		{
			ComponentOccurrences occurrences = assembly.ComponentDefinition.Occurrences;
			int count = f.Heliostats.Count;
			ComponentOccurrence[] mirrors = new ComponentOccurrence[count];
			ComponentOccurrence[] pylons = new ComponentOccurrence[count];
			Action<string, int> step = (name, i) =>
			{
				// Reports on every 25th heliostat, counting from one: steps 1, 26, 51 and so on.
				if (i % 25 == 0 && progress != null) progress(name + " " + (i + 1) + " / " + count);
			};
			FluxSolver guide = new FluxSolver(f);
			for (int i = 0; i < count; i++)
			{
				step(SolarText.T("Heliostat einsetzen", Lang.Tr("Placing heliostat")), i);
				Heliostat h = f.Heliostats[i];
				pylons[i] = occurrences.Add(pylonFile, Translation(h.X, h.Y, 0));
				// Each mirror's placement comes from FluxSolver's aim at the design sun: centre in
				// metres and the mirror's right, up and normal axes.
				mirrors[i] = occurrences.Add(mirrorFile, Placement(guide.Aim(h, sun)));
			}
			// One collection: setting the property on each occurrence on its own is too slow.
			ObjectCollection everything = App.TransientObjects.CreateObjectCollection(Type.Missing);
			for (int i = 0; i < count; i++)
			{
				everything.Add(pylons[i]);
				everything.Add(mirrors[i]);
			}
			// Pylons and mirrors are grounded together in a single call.
			assembly.ComponentDefinition.SetOccurrencesProperty(everything, "Grounded", true);
			// The planar face at z = 0 is the mirror face.
			Face face = (from Face candidate in ((PartComponentDefinition)mirrors[0].Definition).SurfaceBodies[1].Faces
						 where candidate.Geometry is Plane && Math.Abs(candidate.PointOnFace.Z) < 1e-6
						 select candidate).First();
			// Example: a reflectivity of 0.93 gives the coating "R: 93 T: 0 A: 7".
			int reflected = (int)Math.Round(f.Reflectivity * 100);
			string coating = "R: " + reflected + " T: 0 A: " + (100 - reflected);
			for (int i = 0; i < count; i++)
			{
				step(SolarText.T("Heliostat beschriften", Lang.Tr("Labelling heliostat")), i);
				// Role tags are what DeleteField, HasMirrorParts and MirrorSet look for; mirror
				// tags carry the heliostat index.
				SetPart(pylons[i], "Pylon:" + i);
				ComponentOccurrence mirror = mirrors[i];
				SetPart(mirror, "Mirror:" + i);
				mirror.SetAttribute("FX64_Type", "Block", ValueTypeEnum.kStringType);
				mirror.SetAttribute("FX64_Material", "Mirror", ValueTypeEnum.kStringType);
				object proxy;
				// The coating attribute goes on the face proxy of this occurrence, not on the face
				// of the shared part file.
				mirror.CreateGeometryProxy(face, out proxy);
				((FaceProxy)proxy).SetAttribute("Coating", coating, ValueTypeEnum.kStringType);
			}
		}

		private static void DeleteField(AssemblyDocument assembly, Action<string> progress)
		{
			// Any occurrence carrying a role tag counts as field geometry, whatever its role.
			var parts = assembly.ComponentDefinition.Occurrences.OfType<ComponentOccurrence>().Where(o => PartOf(o) != null).ToList();
			// Deleted from the end of the list; progress every 50 deletions reports how many
			// remain.
			for (int i = parts.Count - 1; i >= 0; i--)
			{
				if (i % 50 == 0 && progress != null) progress(SolarText.T("Alte Bauteile entfernen, noch ", Lang.Tr("Removing old parts, ")) + i);
				parts[i].Delete();
			}
		}

		private static bool HasMirrorParts(AssemblyDocument assembly)
		{
			return assembly.ComponentDefinition.Occurrences.OfType<ComponentOccurrence>().Any(o =>
				PartOf(o) is string part && part.StartsWith("Mirror:", StringComparison.Ordinal));
		}

		/// <summary>Aims every mirror for the given time.</summary>
		public static FieldDefinition Align(DateTime utc)
		{
			AssemblyDocument assembly = ActiveAssembly();
			FieldDefinition f = Read(assembly);
			// Align only works on an assembly that already holds a stored field definition.
			if (f == null) throw new InvalidOperationException(SolarText.T("Die Baugruppe enthält kein Solarfeld.", Lang.Tr("The assembly has no solar field.")));
			SunState sun = SunPosition.At(utc, f.Latitude, f.Longitude);

			FX64_Utility.Log("Solar field: align mirrors");
			Change(assembly, "LS Heliostat Alignment", () =>
			{
				// The mirrors move, the sun is redrawn and the new time is stored in one
				// transaction, so they stay consistent if any step fails.
				new MirrorSet(assembly, f).Align(f, sun);
				SolarScene.ShowSun(assembly, f, sun);
				WriteTime(assembly, utc); // the time the mirrors are in
			});
			FX64_Utility.Log("Solar field: mirrors moved, update");
			assembly.Update2(true);
			App.ActiveView?.Update();
			FX64_Utility.Log("Solar field: aligned");
			FluxSolver solver = new FluxSolver(f);
			// Aim is called once more for every heliostat with the same sun before the definition
			// is returned.
			foreach (Heliostat h in f.Heliostats) solver.Aim(h, sun);
			return f;
		}

		/// <summary>Runs the action in one transaction, which is aborted if the action fails.</summary>
		private static void Change(AssemblyDocument assembly, string name, Action action)
		{
			// The screen-updating state is read before Quiet opens and is restored by Commit after
			// the action.
			bool showing = App.ScreenUpdating;
			using (Quiet()) Commit(assembly, name, action, showing);
		}

		private static void Commit(AssemblyDocument assembly, string name, Action action, bool showing)
		{
			Transaction transaction = App.TransactionManager.StartTransaction((_Document)assembly, name);
			// Screen updates are off while the action runs and the earlier setting comes back even
			// if it throws; a failure aborts the transaction.
			try { App.ScreenUpdating = false; action(); transaction.End(); }
			catch { transaction.Abort(); throw; }
			finally { App.ScreenUpdating = showing; }
		}

		/// <summary>Removes the picture from the receiver.</summary>
		public static void ClearReceiver()
		{
			AssemblyDocument assembly = ActiveAssembly();
			// Nothing happens when the active document is not a solar field assembly.
			if (!IsSolarField(assembly)) return;
			Change(assembly, "LS Receiver Flux", () => SolarScene.ClearFlux(assembly));
			App.ActiveView?.Update();
		}

		public static void ShowOnReceiver(SolarResult result)
		{
			AssemblyDocument assembly = ActiveAssembly();
			if (assembly == null) return;
			FX64_Utility.Log("Solar field: receiver picture");
			// The flux picture is scaled to the result's own peak flux.
			Change(assembly, "LS Receiver Flux", () => SolarScene.ShowFlux(assembly, result, result.PeakFlux));
			App.ActiveView?.Update();
		}

		public static void SunLight(FieldDefinition f, DateTime utc)
		{
			AssemblyDocument assembly = ActiveAssembly();
			if (assembly == null) return;
			Change(assembly, "LS Sun Light", () =>
				SolarScene.SunLight(assembly, f, SunPosition.At(utc, f.Latitude, f.Longitude)));
			App.ActiveView?.Update();
		}

		public static void SunLightOff()
		{
			AssemblyDocument assembly = ActiveAssembly();
			if (!IsSolarField(assembly)) return;
			Change(assembly, "LS Sun Light", () => SolarScene.ClearShadows(assembly));
			App.ActiveView?.Update();
		}

		/// <summary>Next to the assembly.</summary>
		public static string OutputFolder(string name)
		{
			AssemblyDocument assembly = ActiveAssembly();
			// Returns null when no assembly is active or it has never been saved, since the folder
			// is placed next to its file.
			if (assembly == null || assembly.FullFileName == "") return null;
			return Path.Combine(Path.GetDirectoryName(assembly.FullFileName), "FX64_OpticItems", "SolarField", name);
		}

		/// <summary>A folder of results per run, named in local time.</summary>
		public static string ResultFolder(FieldDefinition f, DateTime utc)
		{
			string root = OutputFolder(FX64_Utility.T("Ergebnisse", Lang.Tr("Results")));
			// The folder is named by local time: 10:30 UTC with UtcOffset 2 gives a name ending in
			// _1230.
			return root == null ? null : Path.Combine(root, utc.AddHours(f.UtcOffset).ToString("yyyy-MM-dd_HHmm"));
		}

		/// <summary>Which part of the field an occurrence is.</summary>
		public static string PartOf(ComponentOccurrence occurrence)
		{
			try
			{
				// Occurrences without the field set return null; any error while reading the tag
				// is logged and also gives null.
				return occurrence.AttributeSets.get_NameIsUsed(SetName)
					? (string)occurrence.AttributeSets.get_Item(SetName).get_Item(PartAttribute).Value : null;
			}
			catch (Exception exc)
			{
				FX64_Utility.LogException(exc);
				return null;
			}
		}

		private static void SetPart(ComponentOccurrence occurrence, string part)
		{
			// Adds a fresh attribute set named SetName on the occurrence and stores the role
			// string in it.
			occurrence.AttributeSets.Add(SetName, false).Add(PartAttribute, ValueTypeEnum.kStringType, part);
		}

		private static ComponentOccurrence Add(ComponentOccurrences occurrences, string file, Matrix position, string part)
		{
			ComponentOccurrence occurrence = occurrences.Add(file, position);
			// Ground, arrow, tower and receiver are grounded one by one here; heliostats are
			// grounded in bulk in AddHeliostats.
			occurrence.Grounded = true;
			SetPart(occurrence, part);
			return occurrence;
		}

		private static Matrix Placement(FluxSolver.Mirror mirror)
		{
			return Matrix(mirror.Center, mirror.Right, mirror.Up, mirror.Normal);
		}

		internal static Matrix Translation(double x, double y, double z)
		{
			// Identity axes, so the part keeps its orientation and only moves to the given point.
			return Matrix(new Vec3(x, y, z), new Vec3(1, 0, 0), new Vec3(0, 1, 0), new Vec3(0, 0, 1));
		}

		/// <summary>Metres; Inventor works in centimetres.</summary>
		internal static Matrix Matrix(Vec3 origin, Vec3 x, Vec3 y, Vec3 z)
		{
			TransientGeometry g = App.TransientGeometry;
			Matrix m = g.CreateMatrix();
			// Only the origin is scaled by 100 to centimetres; the axis vectors are directions and
			// keep their lengths.
			m.SetCoordinateSystem(g.CreatePoint(origin.X * 100, origin.Y * 100, origin.Z * 100),
						   g.CreateVector(x.X, x.Y, x.Z), g.CreateVector(y.X, y.Y, y.Z), g.CreateVector(z.X, z.Y, z.Z));
			return m;
		}

		private static string Size(params double[] meters)
		{
			// Metres become whole millimetres joined by "x": Size(2, 1.5, 0.004) gives
			// "2000x1500x4", which keeps files of different sizes apart.
			return string.Join("x", meters.Select(v => (v * 1000).ToString("0", System.Globalization.CultureInfo.InvariantCulture)));
		}

		internal static string Part(string folder, string name, Action<PartComponentDefinition, TransientGeometry> create, Color color, double gloss)
		{
			string path = Path.Combine(folder, name + ".ipt");
			// An existing file is reused unchanged, including its colour, since the name encodes
			// only size and role.
			if (File.Exists(path)) return path;
			string template = App.FileManager.GetTemplateFile(DocumentTypeEnum.kPartDocumentObject, SystemOfMeasureEnum.kDefaultSystemOfMeasure, DraftingStandardEnum.kDefault_DraftingStandard);
			// The part document is opened without a window and is closed in the finally block, so
			// a failed creation leaves no open document.
			PartDocument document = (PartDocument)App.Documents.Add(DocumentTypeEnum.kPartDocumentObject, template, false);
			try
			{
				create(document.ComponentDefinition, App.TransientGeometry);
				document.Update();
				Paint(document, color, gloss);
				document.SaveAs(path, false);
			}
			finally { document.Close(true); }
			return path;
		}

		/// <summary>An appearance of its own for this colour, written into the part.</summary>
		private static void Paint(PartDocument document, Color color, double gloss)
		{
			try
			{
				// The appearance is named after the colour in hex, so (40, 42, 46) becomes
				// FX64_Solar_282A2E.
				string name = "FX64_Solar_" + color.R.ToString("X2") + color.G.ToString("X2") + color.B.ToString("X2");
				Asset material = document.Assets.Add(AssetTypeEnum.kAssetTypeAppearance, "Generic", name, name);
				((ColorAssetValue)material["generic_diffuse"]).Value = App.TransientObjects.CreateColor(color.R, color.G, color.B, 1.0);
				// Example: gloss 0.7 sets reflectivity to 0.105 at 0 degrees, 0.35 at 90 degrees
				// and glossiness to 0.7.
				Set(material, "generic_reflectivity_at_0deg", gloss * 0.15);
				Set(material, "generic_reflectivity_at_90deg", gloss * 0.5);
				Set(material, "generic_glossiness", gloss);
				document.ActiveAppearance = material;
			}
			catch (Exception exc) { FX64_Utility.LogException(exc); }
		}

		private static void Set(Asset asset, string name, double value)
		{
			// Each property is set on its own, so one missing or differently typed property does
			// not stop the others.
			try { ((FloatAssetValue)asset[name]).Value = value; }
			catch (Exception exc) { FX64_Utility.LogException(exc); }
		}

		/// <summary>A box of the given width (x) and height (y), extruded from z0 to z1.</summary>
		internal static void Box(PartComponentDefinition definition, TransientGeometry g,
			double width, double height, double z0, double z1)
		{
			// WorkPlanes[3] is the origin XY plane; for z0 other than zero an offset plane is
			// added so the sketch lies at z0.
			WorkPlane plane = z0 == 0 ? definition.WorkPlanes[3]
				: definition.WorkPlanes.AddByPlaneAndOffset(definition.WorkPlanes[3], z0, false);
			PlanarSketch sketch = definition.Sketches.Add(plane, false);
			sketch.SketchLines.AddAsTwoPointRectangle(
				sketch.ModelToSketchSpace(g.CreatePoint(-width / 2, -height / 2, z0)),
				sketch.ModelToSketchSpace(g.CreatePoint(width / 2, height / 2, z0)));
			// Extruded upward from z0 by z1 - z0, so z0 must be below z1; the mirror box runs from
			// -thickness to 0.
			Extrude(definition, sketch, z1 - z0);
			// Hides the sketch work plane; for z0 = 0 that is the origin XY plane itself.
			plane.Visible = false;
		}

		internal static void Cylinder(PartComponentDefinition definition, TransientGeometry g, double radius, double height)
		{
			PlanarSketch sketch = definition.Sketches.Add(definition.WorkPlanes[3], false);
			// The circle is centred at the model origin, so the cylinder stands on the XY plane at
			// x = y = 0.
			sketch.SketchCircles.AddByCenterRadius(sketch.ModelToSketchSpace(g.CreatePoint()), radius);
			Extrude(definition, sketch, height);
		}

		/// <summary>A flat north arrow pointing along +y.</summary>
		internal static void Arrow(PartComponentDefinition definition, TransientGeometry g, double length)
		{
			PlanarSketch sketch = definition.Sketches.Add(definition.WorkPlanes[3], false);
			SketchLines lines = sketch.SketchLines;
			// A triangle: the tip and two base corners.
			var tip = sketch.ModelToSketchSpace(g.CreatePoint(0, length * 0.8, 0));
			// The base runs from -0.3 to +0.3 of the length along x at y = 0, and the tip lies at
			// 0.8 of the length on +y.
			var left = lines.AddByTwoPoints(sketch.ModelToSketchSpace(g.CreatePoint(-length * 0.3, 0, 0)), tip);
			var right = lines.AddByTwoPoints(left.EndSketchPoint, sketch.ModelToSketchSpace(g.CreatePoint(length * 0.3, 0, 0)));
			// The third line joins the right base corner back to the left one, closing the
			// triangle so a solid profile can be made from it.
			lines.AddByTwoPoints(right.EndSketchPoint, left.StartSketchPoint);
			// The arrow is a 10 cm thick plate.
			Extrude(definition, sketch, 10);
		}

		private static void Extrude(PartComponentDefinition definition, PlanarSketch sketch, double distance)
		{
			ExtrudeDefinition d = definition.Features.ExtrudeFeatures.CreateExtrudeDefinition(
				sketch.Profiles.AddForSolid(), PartFeatureOperationEnum.kNewBodyOperation);
			d.SetDistanceExtent(distance, PartFeatureExtentDirectionEnum.kPositiveExtentDirection);
			definition.Features.ExtrudeFeatures.Add(d);
		}

		/// <summary>The occurrences a field is made of, found once rather than looked up per mirror.</summary>
		internal sealed class MirrorSet
		{
			private readonly AssemblyDocument _assembly;
			private readonly System.Collections.Generic.List<Tuple<int, ComponentOccurrence>> _mirrors;

			internal MirrorSet(AssemblyDocument assembly, FieldDefinition f)
			{
				_assembly = assembly;
				_mirrors = new System.Collections.Generic.List<Tuple<int, ComponentOccurrence>>();
				foreach (ComponentOccurrence o in assembly.ComponentDefinition.Occurrences)
				{
					string part = PartOf(o);
					if (part == null || !part.StartsWith("Mirror:", StringComparison.Ordinal)) continue;
					int index = int.Parse(part.Substring("Mirror:".Length), System.Globalization.CultureInfo.InvariantCulture);
					// Mirrors whose index is at or beyond the current heliostat count are left
					// out, so they are not moved.
					if (index < f.Heliostats.Count) _mirrors.Add(Tuple.Create(index, o));
				}
			}

			/// <summary>One transform of all mirrors instead of one move each.</summary>
			internal void Align(FieldDefinition f, SunState sun)
			{
				// With no mirror parts, a graphics-mode field is redrawn for the new sun and a
				// parts-mode field is left as it is.
				if (_mirrors.Count == 0)
				{
					if (f.AsGraphics) SolarScene.ShowHeliostats(_assembly, f, sun);
					return;
				}
				FluxSolver solver = new FluxSolver(f);
				ObjectCollection occurrences = SolarFieldBuilder.App.TransientObjects.CreateObjectCollection(Type.Missing);
				ObjectCollection placements = SolarFieldBuilder.App.TransientObjects.CreateObjectCollection(Type.Missing);
				ObjectCollection grounded = SolarFieldBuilder.App.TransientObjects.CreateObjectCollection(Type.Missing);
				foreach (var pair in _mirrors)
				{
					occurrences.Add(pair.Item2);
					placements.Add(SolarFieldBuilder.Placement(solver.Aim(f.Heliostats[pair.Item1], sun)));
					// Only mirrors that are grounded now are collected, so their grounding can be
					// restored after the move.
					if (pair.Item2.Grounded) grounded.Add(pair.Item2);
				}
				AssemblyComponentDefinition definition = _assembly.ComponentDefinition;
				// Grounded mirrors are released for the transform and grounded again afterwards,
				// so each ends in the state it started in.
				if (grounded.Count > 0) definition.SetOccurrencesProperty(grounded, "Grounded", false);
				definition.TransformOccurrences(occurrences, placements, true);
				if (grounded.Count > 0) definition.SetOccurrencesProperty(grounded, "Grounded", true);
			}
		}
	}
}
