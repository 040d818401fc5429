using System.Collections.Generic;
using System.Linq;

namespace ralneDex.Optics
{
    /// <summary>
    /// the optical system of one axis. Every component is one row with its
    /// place: where the beam goes in, where it comes out, and the gap to the
    /// component in front. The gaps are the bridges in the aisle, the places
    /// read from the assembly are the piers: changing a gap moves everything
    /// behind it, because the components are docked one after the other.
    /// </summary>
    internal static class OpticalSystem
    {
        internal static SystemModel Read(Inventor.AssemblyDocument asm, string axisId, bool german)
        {
            SystemModel m = new SystemModel();
            foreach (OpticalAxis known in OpticalAxis.All(asm, german))
                m.Axes.Add(new KeyValuePair<string, string>(known.Id, known.Name));
            // An unknown or empty id falls back to the first listed axis; with no axis at all,
            // m.Axes[0] throws.
            OpticalAxis axis = OpticalAxis.Find(asm, axisId, german) ?? OpticalAxis.Find(asm, m.Axes[0].Key, german);
            m.AxisId = axis.Id;

            // Suppressed components appear neither in Rows nor in Others.
            List<Inventor.ComponentOccurrence> all = asm.ComponentDefinition.Occurrences
                .OfType<Inventor.ComponentOccurrence>().Where(o => !o.Suppressed).ToList();
            // the chain state of every component, read once: OnAxis and the gap
            // calculation below walk the same chains
            Dictionary<string, DockState> states = new Dictionary<string, DockState>();
            // Follows the Component links until one names an axis, and is true only if that axis
            // is this one. An unknown, undocked or broken link, or a cycle caught by seen, gives
            // false.
            bool OnAxis(string name)
            {
                HashSet<string> seen = new HashSet<string>(System.StringComparer.OrdinalIgnoreCase);
                for (string component = name; component != null && states.TryGetValue(component, out DockState s)
                                                                       && s.Docked && !s.Broken && seen.Add(component);
                    component = s.Component)
                    if (s.AxisId != null) return s.AxisId == axis.Id;
                return false;
            }
            // Every state must exist before OnAxis runs, since it looks up the components in
            // front.
            foreach (Inventor.ComponentOccurrence occurrence in all)
                states[occurrence.Name] = OpticalPlacement.State(asm, occurrence);
            List<SystemRow> onAxis = new List<SystemRow>();
            foreach (Inventor.ComponentOccurrence occurrence in all)
            {
                SystemRow row = Measure(occurrence, axis);
                (OnAxis(occurrence.Name) ? onAxis : m.Others).Add(row);
            }
            // Sorted by entry, so the rows follow the beam.
            m.Rows = onAxis.OrderBy(r => r.Entry).ToList();
            m.Others = m.Others.OrderBy(r => r.Entry).ToList();

            // the gap is counted from the exit of the component in front of
            // this one, not from the absolute z of the coordinate system
            SystemRow front = null;
            foreach (SystemRow row in m.Rows)
            {
                DockState state = states[row.Name];
                // Docked means the stored link fits the sorted order: the first row on this axis,
                // every other row behind the row just in front.
                bool docked = front == null
                    ? state.AxisId == axis.Id
                    : string.Equals(state.Component, front.Name, System.StringComparison.OrdinalIgnoreCase);
                row.Docked = docked;
                // A docked row keeps its stored gap. A loose row is measured from the exit of the
                // row in front, or from the axis origin for the first row: front exit 120 mm and
                // entry 135.5 mm give a gap of 15.5 mm.
                row.Gap = docked ? state.Gap : System.Math.Round(row.Entry - (front?.Exit ?? 0.0), 4);
                row.Reversed = state.Reversed;
                front = row;
            }
            return m;
        }

        /// <summary>The horizontal place of one component on its axis, in mm.
        /// The end in -beam is the entry, the end in +beam the exit.</summary>
        private static SystemRow Measure(Inventor.ComponentOccurrence occurrence, OpticalAxis axis)
        {
            // t is the distance of the component origin along the beam; lx is how far its local x
            // axis points along the beam, and a negative value means against it.
            double[] o = axis.Origin, d = axis.Direction;
            Inventor.Matrix m = occurrence.Transformation;
            double t = 0, lx = 0;
            for (int i = 0; i < 3; i++)
            {
                t += (m.Cell[i + 1, 4] - o[i]) * d[i];
                lx += m.Cell[i + 1, 1] * d[i];
            }
            double interval = 0, middle = 0;
            // If the extent cannot be read, interval and middle stay 0 and entry equals exit.
            try { OpticalPlacement.Extent(occurrence, out interval, out middle); }
            catch (System.Exception ex) { FX64_Utility.LogException(ex, "Measure"); }
            bool reversed = lx < -1e-6;
            // Multiplying by 10 turns cm into mm. A reversed component flips its extent: t=5,
            // interval=-1, middle=2 give entry 40 and exit 70, or entry 30 and exit 60 when
            // reversed.
            double entry = System.Math.Round((t + (reversed ? -middle : interval)) * 10.0, 4);
            double exit  = System.Math.Round((t + (reversed ? -interval : middle)) * 10.0, 4);
            return new SystemRow
            {
                Name = occurrence.Name,
                Type = FX64_Utility.CheckOccurenceType(occurrence) ?? "",
                Reversed = reversed,
                Entry = entry,
                Exit = exit,
                Gap = entry,
            };
        }

        /// <summary>Writes rows back as docking conditions. The first row
        /// docks to the axis, every further row into the one in front of it.
        /// Nothing is asked: the data is supplied by the command.</summary>
        internal static void Apply(Inventor.AssemblyDocument asm, string axisId,
                                   IReadOnlyList<SystemRow> rows, bool german)
        {
            // Every check throws before any condition is touched, so a bad table changes nothing.
            OpticalAxis axis = OpticalAxis.Find(asm, axisId, german)
                ?? throw new System.ArgumentException(german ? "Die Achse gibt es nicht mehr." : Lang.Tr("The axis no longer exists."));
            List<Inventor.ComponentOccurrence> target = rows
                .Select(r => OpticalPlacement.Find(asm, r.Name)
                             ?? throw new System.ArgumentException((german ? "Bauteil fehlt: " : Lang.Tr("Component missing: ")) + r.Name))
                .ToList();
            if (target.Select(p => p.Name).Distinct(System.StringComparer.OrdinalIgnoreCase).Count() != target.Count)
                throw new System.ArgumentException(german ? "Ein Bauteil steht doppelt in der Tabelle." : Lang.Tr("A component is listed twice."));
            // components first which the table drops off the axis
            foreach (SystemRow c in Read(asm, axisId, german).Rows
                         .Where(c => rows.All(r => !string.Equals(r.Name, c.Name, System.StringComparison.OrdinalIgnoreCase))))
                OpticalPlacement.Release(asm, OpticalPlacement.Find(asm, c.Name));
            // then free the components whose own link does not match the row,
            // so that none of them still holds the place of another component
            for (int i = 0; i < target.Count; i++)
            {
                Inventor.ComponentOccurrence p = target[i];
                DockState state = OpticalPlacement.State(asm, p);
                if (!state.Docked) continue;
                // A link is kept only if it is unbroken, has the same direction and points where
                // the table wants. Kept components are still docked again below with the row's
                // gap.
                bool kept = !state.Broken && state.Reversed == rows[i].Reversed
                    && (i == 0 ? state.AxisId == axis.Id
                               : string.Equals(state.Component, target[i - 1].Name, System.StringComparison.OrdinalIgnoreCase));
                if (!kept) OpticalPlacement.Release(asm, p);
            }
            // Docking in table order ensures target[i - 1] is already placed when row i docks
            // behind it.
            for (int i = 0; i < target.Count; i++)
                OpticalPlacement.Dock(asm, target[i], i == 0 ? axis : null, i == 0 ? null : target[i - 1],
                                         rows[i].Gap, rows[i].Reversed, german);
        }
    }
}
