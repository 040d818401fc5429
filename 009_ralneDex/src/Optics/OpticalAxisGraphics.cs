using Inventor;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace ralneDex.Optics
{
    /// <summary>How an optical axis is shown.</summary>
    internal sealed class AxisDisplay
    {
        internal bool Visible;
        /// <summary>Tick marks every 10 mm, longer ones every 50 mm.</summary>
        internal bool Scale;
        /// <summary>Drawn length in mm; 0 draws it across the components of the assembly.</summary>
        internal double Length;
    }

    /// <summary>
    /// The optical axes drawn as client graphics: one line per visible axis, with ticks when it
    /// shows a scale. The display settings are kept in the attributes of each axis, so they are
    /// saved with the assembly and follow undo.
    /// </summary>
    internal static class OpticalAxisGraphics
    {
        private const string Id = "FX64_OpticalAxes";
        /// <summary>Shortest automatic length, in mm.</summary>
        private const double Shortest = 100;

        internal static AxisDisplay Read(OpticalAxis axis)
        {
            string visible = OpticalAxis.Get(axis.Line, "Visible");
            double.TryParse(OpticalAxis.Get(axis.Line, "Length"), NumberStyles.Float, CultureInfo.InvariantCulture, out double length);
            return new AxisDisplay
            {
                // An axis nobody set yet is shown, except the main axis.
                Visible = visible == null ? !axis.IsMain : visible == "1",
                Scale = OpticalAxis.Get(axis.Line, "Scale") == "1",
                Length = length,
            };
        }

        internal static void Write(OpticalAxis axis, AxisDisplay display)
        {
            OpticalAxis.Put(axis.Line, "Visible", display.Visible ? "1" : "0");
            OpticalAxis.Put(axis.Line, "Scale", display.Scale ? "1" : "0");
            OpticalAxis.Put(axis.Line, "Length", Math.Max(0, display.Length).ToString("R", CultureInfo.InvariantCulture));
        }

        /// <summary>Draws the visible axes of the assembly anew; null does nothing.</summary>
        internal static void Refresh(AssemblyDocument asm)
        {
            if (asm == null) return;
            var def = asm.ComponentDefinition;
            foreach (ClientGraphics old in def.ClientGraphicsCollection.OfType<ClientGraphics>().Where(g => g.ClientId == Id).ToList())
                old.Delete();
            foreach (GraphicsDataSets old in asm.GraphicsDataSetsCollection.OfType<GraphicsDataSets>().Where(g => g.ClientId == Id).ToList())
                old.Delete();

            var points = new List<double>();
            foreach (OpticalAxis axis in OpticalAxis.All(asm, true))
            {
                AxisDisplay display = Read(axis);
                if (!display.Visible) continue;
                Span(asm, axis, display, out double from, out double to);
                points.AddRange(Segment(axis.Origin, axis.Direction, from, 0, to, 0, null));
                if (!display.Scale) continue;
                double[] across = axis.Roll.Plane.Normal is UnitVector n ? new[] { n.X, n.Y, n.Z } : new[] { 0, 0, 1.0 };
                double tick = Math.Max(1, (to - from) * 0.01);
                for (double mm = Math.Ceiling(from / 10) * 10; mm <= to + 1e-9; mm += 10)
                {
                    double size = Math.Abs(mm % 50) < 1e-9 ? 2 * tick : tick;
                    points.AddRange(Segment(axis.Origin, axis.Direction, mm, -size, mm, size, across));
                }
            }
            if (points.Count > 0)
            {
                // Non-transacting, so drawing never becomes an undo step; mm into Inventor cm.
                GraphicsDataSets data = asm.GraphicsDataSetsCollection.AddNonTransacting(Id);
                GraphicsCoordinateSet coordinates = data.CreateCoordinateSet(1);
                double[] coords = points.ToArray();
                coordinates.PutCoordinates(ref coords);
                GraphicsColorSet colours = data.CreateColorSet(2);
                colours.Add(1, 6, 150, 215);
                ClientGraphics graphics = def.ClientGraphicsCollection.AddNonTransacting(Id);
                GraphicsNode node = graphics.AddNode(1);
                LineGraphics lines = node.AddLineGraphics();
                lines.CoordinateSet = coordinates;
                lines.ColorSet = colours;
                node.Selectable = false;
            }
            try { FX64_Utility.InvApp.ActiveView?.Update(); }
            catch (Exception e) { FX64_Utility.LogException(e); }
        }

        /// <summary>
        /// From where to where along the axis it is drawn, in mm from its origin: the given length
        /// from the origin, or across the components of the assembly (at least 100 mm) with a
        /// tenth more at both ends.
        /// </summary>
        internal static void Span(AssemblyDocument asm, OpticalAxis axis, AxisDisplay display, out double from, out double to)
        {
            if (display.Length > 0) { from = 0; to = display.Length; return; }
            double low = 0, high = Shortest;
            foreach (ComponentOccurrence o in asm.ComponentDefinition.Occurrences.OfType<ComponentOccurrence>())
            {
                Box box;
                try { box = o.RangeBox; } catch (Exception) { continue; }
                if (box == null) continue;
                foreach (double x in new[] { box.MinPoint.X, box.MaxPoint.X })
                foreach (double y in new[] { box.MinPoint.Y, box.MaxPoint.Y })
                foreach (double z in new[] { box.MinPoint.Z, box.MaxPoint.Z })
                {
                    // Corners in cm, projected on the axis and turned into mm.
                    double t = 10 * ((x - axis.Origin[0]) * axis.Direction[0] + (y - axis.Origin[1]) * axis.Direction[1]
                                   + (z - axis.Origin[2]) * axis.Direction[2]);
                    low = Math.Min(low, t);
                    high = Math.Max(high, t);
                }
            }
            double margin = (high - low) * 0.1;
            from = low - margin;
            to = high + margin;
        }

        /// <summary>A segment between two points given as (mm along the axis, mm across it), in cm.</summary>
        private static double[] Segment(double[] origin, double[] direction, double along0, double across0,
                                        double along1, double across1, double[] across)
        {
            var result = new double[6];
            for (int i = 0; i < 3; i++)
            {
                double side = across == null ? 0 : across[i];
                result[i] = origin[i] + (along0 * direction[i] + across0 * side) / 10;
                result[i + 3] = origin[i] + (along1 * direction[i] + across1 * side) / 10;
            }
            return result;
        }
    }
}
