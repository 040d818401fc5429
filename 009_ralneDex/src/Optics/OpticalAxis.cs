using Inventor;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace ralneDex.Optics
{
    /// <summary>
    /// An optical axis of the assembly: a line with a start plane across it and a roll plane
    /// along it, which components dock onto (OpticalPlacement). The main axis is the assembly's
    /// own X axis with its YZ and XY planes; every further axis is a fixed work axis with two
    /// fixed work planes, tied together and described by the attribute set on them. Origins are
    /// in cm, as Inventor stores them; directions are unit vectors.
    /// </summary>
    internal sealed class OpticalAxis
    {
        internal const string MainId = "main";
        private const string Set = "FX64_OpticalAxis";

        private OpticalAxis(string id, string name, WorkAxis line, WorkPlane start, WorkPlane roll,
                            double[] origin, double[] direction)
        {
            Id = id; Name = name; Line = line; Start = start; Roll = roll;
            Origin = origin; Direction = direction;
        }

        internal string Id { get; }
        internal string Name { get; private set; }
        internal bool IsMain => Id == MainId;
        /// <summary>The work axis along the beam; it also carries the display settings.</summary>
        internal WorkAxis Line { get; }
        /// <summary>The plane across the axis at its origin.</summary>
        internal WorkPlane Start { get; }
        /// <summary>The plane along the axis that fixes the roll of docked components.</summary>
        internal WorkPlane Roll { get; }
        internal double[] Origin { get; }
        internal double[] Direction { get; }

        /// <summary>The main axis first, then the others in the order they were made.</summary>
        internal static List<OpticalAxis> All(AssemblyDocument asm, bool german)
        {
            var def = asm.ComponentDefinition;
            var all = new List<OpticalAxis>
            {
                new OpticalAxis(MainId, german ? "Hauptachse" : Lang.Tr("Main axis"), def.WorkAxes[1],
                                def.WorkPlanes[1], def.WorkPlanes[3], new double[3], new[] { 1.0, 0, 0 })
            };
            var planes = def.WorkPlanes.OfType<WorkPlane>().Where(p => p.AttributeSets.get_NameIsUsed(Set)).ToList();
            foreach (WorkAxis line in def.WorkAxes.OfType<WorkAxis>().Where(a => a.AttributeSets.get_NameIsUsed(Set)))
            {
                string id = Get(line, "Id");
                WorkPlane start = planes.FirstOrDefault(p => Get(p, "Id") == id && Get(p, "Part") == "start");
                WorkPlane roll = planes.FirstOrDefault(p => Get(p, "Id") == id && Get(p, "Part") == "roll");
                // An axis whose planes were deleted by hand cannot hold components and is skipped.
                if (start == null || roll == null) continue;
                all.Add(new OpticalAxis(id, Get(line, "Name"), line, start, roll,
                                        Numbers(Get(line, "Origin")), Numbers(Get(line, "Direction"))));
            }
            return all;
        }

        /// <summary>The axis with that id, or null.</summary>
        internal static OpticalAxis Find(AssemblyDocument asm, string id, bool german)
        {
            if (string.IsNullOrEmpty(id)) return null;
            return All(asm, german).FirstOrDefault(a => a.Id == id);
        }

        /// <summary>Makes a new axis through <paramref name="origin"/> (cm) along
        /// <paramref name="direction"/>; <paramref name="id"/> keeps the id of an axis that is
        /// made again in a new place.</summary>
        internal static OpticalAxis Create(AssemblyDocument asm, string name, double[] origin, double[] direction,
                                           bool german, string id = null)
        {
            double[] d = Unit(direction);
            if (d == null)
                throw new ArgumentException(german ? "Die Richtung darf nicht null sein." : Lang.Tr("The direction must not be zero."));
            // The roll plane holds the axis and, where it can, the assembly's Z axis, so a
            // component docked on an axis along X keeps the roll it has on the main axis.
            double[] up = Math.Abs(d[2]) < 0.999 ? new[] { 0, 0, 1.0 } : new[] { 0, 1.0, 0 };
            double along = up[0] * d[0] + up[1] * d[1] + up[2] * d[2];
            double[] rollNormal = Unit(new[] { up[0] - along * d[0], up[1] - along * d[1], up[2] - along * d[2] });
            double[] side = Cross(rollNormal, d);    // with rollNormal spans the start plane, normal d

            TransientGeometry geo = FX64_Utility.InvApp.TransientGeometry;
            Point at = geo.CreatePoint(origin[0], origin[1], origin[2]);
            UnitVector Vector(double[] v) => geo.CreateUnitVector(v[0], v[1], v[2]);
            var def = asm.ComponentDefinition;
            id = id ?? Guid.NewGuid().ToString("N").Substring(0, 8);

            WorkAxis line = def.WorkAxes.AddFixed(at, Vector(d));
            WorkPlane start = def.WorkPlanes.AddFixed(at, Vector(rollNormal), Vector(side));
            WorkPlane roll = def.WorkPlanes.AddFixed(geo.CreatePoint(origin[0], origin[1], origin[2]), Vector(d), Vector(side));
            line.Visible = start.Visible = roll.Visible = false;
            line.Name = name;
            Put(line, "Id", id);
            Put(line, "Name", name);
            Put(line, "Origin", Text(origin));
            Put(line, "Direction", Text(d));
            Put(start, "Id", id);
            Put(start, "Part", "start");
            Put(roll, "Id", id);
            Put(roll, "Part", "roll");
            return new OpticalAxis(id, name, line, start, roll, origin.ToArray(), d);
        }

        /// <summary>Gives the axis a new name.</summary>
        internal void Rename(string name)
        {
            if (IsMain) return;
            Line.Name = name;
            Put(Line, "Name", name);
            Name = name;
        }

        /// <summary>Makes the axis again at another place, with its id, name and display, and
        /// docks the components that sat on it onto the new one. Returns the axis to go on with.</summary>
        internal OpticalAxis Move(AssemblyDocument asm, double[] origin, double[] direction, bool german)
        {
            if (IsMain) return this;
            var followers = OpticalPlacement.Followers(asm, "axis:" + Id);
            foreach (var f in followers) OpticalPlacement.Release(asm, OpticalPlacement.Find(asm, f.Name));
            AxisDisplay display = OpticalAxisGraphics.Read(this);
            Delete();
            OpticalAxis moved = Create(asm, Name, origin, direction, german, Id);
            OpticalAxisGraphics.Write(moved, display);
            foreach (var f in followers)
                OpticalPlacement.Dock(asm, OpticalPlacement.Find(asm, f.Name), moved, null, f.Gap, f.Reversed, german);
            return moved;
        }

        /// <summary>Removes the work features of the axis. The main axis stays.</summary>
        internal void Delete()
        {
            if (IsMain)
                throw new InvalidOperationException(Lang.Tr("The main axis cannot be deleted."));
            Roll.Delete();
            Start.Delete();
            Line.Delete();
        }

        /// <summary>
        /// The axis that a picked entity gives: the axis of a cylindrical or conical face, the
        /// normal of a planar face at its root, the centre and normal of a circle or arc, a
        /// straight edge, or a work axis. Origin in cm.
        /// </summary>
        internal static bool FromSelection(object picked, out double[] origin, out double[] direction)
        {
            origin = direction = null;
            object geometry = picked is Face face ? face.Geometry
                            : picked is Edge edge ? edge.Geometry
                            : picked is WorkAxis axis ? axis.Line : null;
            Point point = null;
            UnitVector vector = null;
            switch (geometry)
            {
                case Cylinder c: point = c.BasePoint; vector = c.AxisVector; break;
                case Cone c: point = c.BasePoint; vector = c.AxisVector; break;
                case Plane p: point = p.RootPoint; vector = p.Normal; break;
                case Circle c: point = c.Center; vector = c.Normal; break;
                case Arc3d a: point = a.Center; vector = a.Normal; break;
                case Line l: point = l.RootPoint; vector = l.Direction; break;
                case LineSegment s: point = s.StartPoint; vector = s.Direction; break;
            }
            if (point == null || vector == null) return false;
            origin = new[] { point.X, point.Y, point.Z };
            direction = Unit(new[] { vector.X, vector.Y, vector.Z });
            return direction != null;
        }

        internal static double[] Unit(double[] v)
        {
            double length = Math.Sqrt(v.Sum(x => x * x));
            return length > 1e-12 ? v.Select(x => x / length).ToArray() : null;
        }

        private static double[] Cross(double[] a, double[] b) =>
            new[] { a[1] * b[2] - a[2] * b[1], a[2] * b[0] - a[0] * b[2], a[0] * b[1] - a[1] * b[0] };

        private static string Text(double[] v) =>
            string.Join(";", v.Select(x => x.ToString("R", CultureInfo.InvariantCulture)));

        private static double[] Numbers(string text) =>
            (text ?? "").Split(';').Where(s => s != "").Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();

        internal static string Get(object feature, string name)
        {
            AttributeSets sets = ((dynamic)feature).AttributeSets;
            if (!sets.get_NameIsUsed(Set)) return null;
            AttributeSet set = sets.get_Item(Set);
            return set.get_NameIsUsed(name) ? Convert.ToString(set.get_Item(name).Value, CultureInfo.InvariantCulture) : null;
        }

        internal static void Put(object feature, string name, string value)
        {
            AttributeSets sets = ((dynamic)feature).AttributeSets;
            AttributeSet set = sets.get_NameIsUsed(Set) ? sets.get_Item(Set) : sets.Add(Set, false);
            if (set.get_NameIsUsed(name)) set.get_Item(name).Value = value;
            else set.Add(name, ValueTypeEnum.kStringType, value);
        }
    }

    /// <summary>How a component is held in the optical system (OpticalPlacement.State).</summary>
    internal sealed class DockState
    {
        /// <summary>Whether the component has a reference at all.</summary>
        internal bool Docked;
        /// <summary>Whether a part of the docking (parameter, constraint, reference) is missing.</summary>
        internal bool Broken;
        /// <summary>Whether the component faces against the beam.</summary>
        internal bool Reversed;
        /// <summary>The user parameter that holds the gap.</summary>
        internal string Parameter = "";
        /// <summary>The axis it sits on, or null when it sits behind a component.</summary>
        internal string AxisId;
        /// <summary>The component it sits behind, or null when it sits on an axis.</summary>
        internal string Component;
        /// <summary>The gap in mm.</summary>
        internal double Gap;
    }
}
