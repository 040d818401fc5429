/*
 * Serves the optics browser: each entry point takes a JSON body string, works on the active
 * assembly through OpticalAxis, OpticalAxisGraphics, OpticalPlacement and OpticalSystem, and
 * answers with a JSON string. The browser speaks mm while axis origins and extents from the API
 * are in cm, so those values are multiplied by 10 on the way out and divided by 10 on the way in.
 * ToggleAxes, Dock and SystemTable wrap their writes in one transaction that is ended on success,
 * or aborted with the exception rethrown. Dock, Release and Place answer with Position of the same
 * component, so the browser always gets the fresh state back.
 */
using ralneDex.Browser;
using System;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace ralneDex.Optics
{
    /// <summary>Bridge side of the functions of the optics browser.</summary>
    internal static class PositionCommands
    {
        /// <summary>
        /// Resolved again on every access; throws when there is no application or the active
        /// document is not an assembly.
        /// </summary>
        private static Inventor.AssemblyDocument Assembly => FX64_Utility.InvApp?.ActiveDocument as Inventor.AssemblyDocument
                                                          ?? throw new InvalidOperationException("no active assembly");

        /// <summary>
        /// A null from OpticalPlacement.Find becomes an ArgumentException naming the component, so
        /// callers never go on with a null occurrence.
        /// </summary>
        private static Inventor.ComponentOccurrence Component(Inventor.AssemblyDocument asm, string name)
            => OpticalPlacement.Find(asm, name) ?? throw new ArgumentException($"component '{name}' is not directly in the assembly");

        // --- JSON helpers ---
        private static JsonObject Parse(string body)
            => string.IsNullOrWhiteSpace(body) ? new JsonObject() : (JsonObject)JsonNode.Parse(body!)!;

        /// <summary>
        /// A missing key, a JSON null or a null object gives the fallback; a value that is not a
        /// number makes the cast throw.
        /// </summary>
        private static double Number(JsonObject o, string key, double fallback = 0)
            => o?[key] == null ? fallback : (double)o[key]!;

        private static double[] Vector(JsonObject o, string key, double[] fallback)
        {
            // Anything but a JSON object returns the fallback array itself, not a copy.
            if (o?[key] is not JsonObject v) return fallback;
            // Missing coordinates become 0, so {"x":5} gives [5, 0, 0].
            return new[] { Number(v, "x"), Number(v, "y"), Number(v, "z") };
        }

        /// <summary>
        /// Scales first, then rounds to 4 decimals: a cm origin of 1.23456 with factor 10 becomes
        /// 12.3456 mm.
        /// </summary>
        private static double[] Round(double[] values, double factor = 1.0)
            => values.Select(v => Math.Round(v * factor, 4)).ToArray();

        // --------------------------------------------------------------

        /// <summary>Shows all optical axes or hides all of them.</summary>
        internal static void ToggleAxes(Inventor.AssemblyDocument asm, bool german)
        {
            System.Collections.Generic.List<OpticalAxis> all = OpticalAxis.All(asm, german);
            // Shows all only when none is visible; a mixed state, or all visible, hides all.
            bool show = !all.Any(a => OpticalAxisGraphics.Read(a).Visible);
            Inventor.Transaction t = FX64_Utility.InvApp.TransactionManager.StartTransaction(asm,
                german ? "FenvoZa Optische Achsen" : Lang.Tr("FenvoZa optical axes"));
            try
            {
                // Read, change, write per axis, so scale and length of each axis stay as they
                // were.
                foreach (OpticalAxis a in all) { AxisDisplay d = OpticalAxisGraphics.Read(a); d.Visible = show; OpticalAxisGraphics.Write(a, d); }
                t.End();
            }
            catch { t.Abort(); throw; }
            // Runs only after the transaction ended; on failure the rethrow skips the refresh.
            OpticalAxisGraphics.Refresh(asm);
            ralneDex.Browser.OpticalBrowserController.RequestRefresh();
        }

        /// <summary>List of the optical axes with place, direction and display.</summary>
        internal static string Axes()
        {
            // Reads the display three times per axis, once for each field.
            var list = OpticalAxis.All(Assembly, true).Select(a => new
            {
                id = a.Id,
                name = a.Name,
                origin = Round(a.Origin, 10),            // origins are stored in cm, the browser in mm
                direction = Round(a.Direction),
                visible = OpticalAxisGraphics.Read(a).Visible,
                scale = OpticalAxisGraphics.Read(a).Scale,
                length_mm = OpticalAxisGraphics.Read(a).Length,
            });
            return JsonSerializer.Serialize(list);
        }

        /// <summary>Create, change or delete an axis. Without id a new axis is
        /// created.</summary>
        internal static string Axis(string body)
        {
            JsonObject j = Parse(body);
            Inventor.AssemblyDocument asm = Assembly;
            string id = (string)j["id"];
            // The conditional binds looser than ??, so an empty id means create, while an id that
            // is not found throws.
            OpticalAxis a = string.IsNullOrEmpty(id) ? null : OpticalAxis.Find(asm, id, true)
                          ?? throw new ArgumentException($"axis '{id}' not found");
            // Delete needs an existing axis and returns at once, so display fields in the same
            // body are ignored; without an id the delete flag is ignored and a new axis is
            // created.
            if (a != null && j["delete"] != null && (bool)j["delete"])
            {
                a.Delete();
                OpticalAxisGraphics.Refresh(asm);
                return "{\"deleted\":true}";
            }
            if (a == null)
            {
                // The origin defaults to zero and the direction to +x; the origin is divided by 10
                // to get cm.
                double[] o0 = Vector(j, "origin", new double[3]);   // the browser gives mm
                a = OpticalAxis.Create(asm, (string)j["name"] ?? FX64_Utility.T("Achse", Lang.Tr("Axis")),
                    o0.Select(v => v / 10.0).ToArray(), Vector(j, "direction", new[] { 1.0, 0, 0 }), true);
            }
            else
            {
                if (j["name"] != null) a.Rename((string)j["name"]);
                // A missing origin falls back to the current one converted to mm and back to cm,
                // so a body with only a direction keeps the place; Move returns the axis that is
                // used from here on.
                if (j["origin"] != null || j["direction"] != null)
                    a = a.Move(asm, Vector(j, "origin", Round(a.Origin, 10)).Select(v => v / 10.0).ToArray(),
                                   Vector(j, "direction", a.Direction), true);
                // recompute the assembly after the change
                asm.Update2(true);
            }
            // Applies to a new as well as a changed axis, and only the given fields are
            // overwritten.
            if (j["visible"] != null || j["scale"] != null || j["length_mm"] != null)
            {
                AxisDisplay d = OpticalAxisGraphics.Read(a);
                if (j["visible"] != null) d.Visible = (bool)j["visible"];
                if (j["scale"] != null) d.Scale = (bool)j["scale"];
                if (j["length_mm"] != null) d.Length = (double)j["length_mm"];
                OpticalAxisGraphics.Write(a, d);
            }
            OpticalAxisGraphics.Refresh(asm);
            return JsonSerializer.Serialize(new { id = a.Id, name = a.Name });
        }

        /// <summary>Dock a component onto an axis, or behind another docked
        /// component with a distance.</summary>
        internal static string Dock(string name, string body)
        {
            JsonObject j = Parse(body);
            Inventor.AssemblyDocument asm = Assembly;
            Inventor.ComponentOccurrence occurrence = Component(asm, name);
            // An empty axis id gives null and an unknown one throws; what a null axis or front
            // component means is left to OpticalPlacement.Dock.
            string axisId = (string)j["axis"];
            OpticalAxis axis = string.IsNullOrEmpty(axisId) ? null : OpticalAxis.Find(asm, axisId, true)
                             ?? throw new ArgumentException($"axis '{axisId}' not found");
            string behind = (string)j["behind"];
            Inventor.ComponentOccurrence prev = string.IsNullOrEmpty(behind) ? null : Component(asm, behind);
            Inventor.Transaction t = FX64_Utility.InvApp.TransactionManager.StartTransaction(asm, "FenvoZa " + FX64_Utility.T("Ankoppeln", Lang.Tr("Dock")));
            // A missing distance_mm docks with 0 mm; a missing reversed means false.
            try { OpticalPlacement.Dock(asm, occurrence, axis, prev, Number(j, "distance_mm"), j["reversed"] != null && (bool)j["reversed"], true); t.End(); }
            catch { t.Abort(); throw; }
            OpticalAxisGraphics.Refresh(asm);
            return Position(name);
        }

        /// <summary>The optical system of one axis, one row per component.
        /// With "rows" in the body it first writes the table back, every row
        /// names the component, the mm from the exit of the previous one, and
        /// whether the beam direction is inverted.</summary>
        internal static string SystemTable(string body)
        {
            // Rows on the axis and the other components are sent in the same shape, with the gap
            // as distance_mm.
            static object Describe(SystemRow r) => new
            {
                name = r.Name, type = r.Type, distance_mm = Math.Round(r.Gap, 4),
                reversed = r.Reversed, entry = r.Entry, exit = r.Exit, docked = r.Docked,
            };
            JsonObject j = Parse(body);
            Inventor.AssemblyDocument asm = Assembly;
            // OpticalSystem.Read falls back to the first axis when this id is not found, but Apply
            // throws for it.
            string axisId = (string)j["axis"] ?? "main";
            if (j["rows"] is JsonArray given)
            {
                // The array order is the beam order: the first row docks to the axis and each
                // later one behind the row before it, with its gap in mm from that row's exit.
                // Entries that are not JSON objects are skipped.
                System.Collections.Generic.List<SystemRow> rows = given.OfType<JsonObject>().Select(r => new SystemRow
                {
                    Name = (string)r["name"],
                    Gap = Number(r, "distance_mm"),
                    Reversed = r["reversed"] != null && (bool)r["reversed"],
                }).ToList();
                Inventor.Transaction t = FX64_Utility.InvApp.TransactionManager.StartTransaction(asm, "FenvoZa " + FX64_Utility.T("Systemtabelle", Lang.Tr("System table")));
                // Apply throws for a missing axis, a missing component or a component listed
                // twice; the abort then undoes any releases already made.
                try { OpticalSystem.Apply(asm, axisId, rows, true); t.End(); }
                catch { t.Abort(); throw; }
                OpticalAxisGraphics.Refresh(asm);
            }
            // Read after the write, so the answer shows the resulting state, including the
            // measured gaps of undocked rows.
            SystemModel read = OpticalSystem.Read(asm, axisId, true);
            return JsonSerializer.Serialize(new
            {
                axis = read.AxisId,
                rows = read.Rows.Select(Describe),
                others = read.Others.Select(Describe),
            });
        }

        /// <summary>Remove a component from the optical system without deleting
        /// it, see <see cref="OpticalPlacement.Release"/>.</summary>
        internal static string Release(string name)
        {
            Inventor.AssemblyDocument asm = Assembly;
            // Runs without its own transaction, and the axis graphics are not refreshed here.
            OpticalPlacement.Release(asm, Component(asm, name));
            return Position(name);
        }

        /// <summary>Move a component to an absolute place, mm/deg.</summary>
        internal static string Place(string name, string body)
        {
            JsonObject j = Parse(body);
            Inventor.AssemblyDocument asm = Assembly;
            Inventor.ComponentOccurrence occurrence = Component(asm, name);
            // Runs without a transaction; x/y/z are in mm and the angles in degrees.
            OpticalPlacement.Place(asm, occurrence,
                new[] { Number(j, "x"), Number(j, "y"), Number(j, "z") },        // mm
                new[] { Number(j, "rx"), Number(j, "ry"), Number(j, "rz") });    // deg
            OpticalAxisGraphics.Refresh(asm);
            return Position(name);
        }

        /// <summary>What the optics editor shows for a component: where it is,
        /// what it is docked to, and the spatial extent along the beam.</summary>
        internal static string Position(string name)
        {
            Inventor.AssemblyDocument asm = Assembly;
            Inventor.ComponentOccurrence occurrence = Component(asm, name);
            DockState state = OpticalPlacement.State(asm, occurrence);
            OpticalPlacement.Read(occurrence, out double[] origin, out double[] center);
            // Extent gives cm, which is why only this pair is scaled by 10 below.
            OpticalPlacement.Extent(occurrence, out double interval, out double middle);
            // The first column of the transformation is the component's local x direction;
            // OpticalSystem.Measure counts a component as reversed when it points against the
            // axis.
            Inventor.Matrix m = occurrence.Transformation;
            return JsonSerializer.Serialize(new
            {
                name = occurrence.Name,
                origin = Round(origin),                               // mm
                center = Round(center),                               // mm
                axis = Round(new[] { m.Cell[1, 1], m.Cell[2, 1], m.Cell[3, 1] }), // current beam-component direction
                interval_midlength_mm = Round(new[] { interval, middle }, 10), // cm from the API, the browser works in mm
                docked = state.Docked,
                onAxis = state.AxisId,
                behind = state.Component,
                distance_mm = Math.Round(state.Gap, 4),
                reversed = state.Reversed,
                parameter = state.Parameter,
                broken = state.Broken,
                grounded = occurrence.Grounded,
                description = OpticalPlacement.Describe(asm, occurrence, true),
            });
        }
    }
}
