// Stands in for the CAD system's assembly files (namespace Inventor), as a section of the stand-in's
// document file (DocumentFile): an assembly's work planes, axes and points with their attribute
// sets, and its constraints with their kind, offset parameter, attribute sets and the two work
// features they join (the assembly's own or those of an occurrence's part, by their place in their
// lists; other entities are not kept).
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Inventor
{
    internal static class AssemblyFile
    {
        private static string Numbers(params Vector[] v)
        {
            return string.Join(" ", v.SelectMany(x => new[] { x.X, x.Y, x.Z }).Select(d => d.ToString("R", CultureInfo.InvariantCulture)));
        }

        private static double[] Doubles(string s) { return s.Split(' ').Select(x => double.Parse(x, CultureInfo.InvariantCulture)).ToArray(); }

        private static Parameter Value(AssemblyConstraint c)
        {
            return (c as MateConstraint)?.Offset ?? (c as FlushConstraint)?.Offset ?? (c as AngleConstraint)?.Angle ?? (c as InsertConstraint)?.Distance;
        }

        private static int IndexIn(ComponentDefinition owner, object native)
        {
            return native is WorkPlane p ? owner.workPlanes.IndexOf(p) : native is WorkAxis a ? owner.workAxes.IndexOf(a) : native is WorkPoint q ? owner.workPoints.IndexOf(q) : -1;
        }

        private static XElement Entity(AssemblyComponentDefinition def, string name, object entity)
        {
            var proxy = entity as WorkPlaneProxy;
            object native = proxy?.NativeObject ?? entity;
            var owner = (native as InventorObject)?.Parent as ComponentDefinition;
            ComponentOccurrence occurrence = proxy?.ContainingOccurrence ?? (owner == def ? null : def.Occurrences.items.FirstOrDefault(o => o.Definition == owner));
            if (owner == null || IndexIn(owner, native) < 0 || (owner != def && occurrence == null)) return null;
            return new XElement(name, new XAttribute("Kind", native.GetType().Name), new XAttribute("Index", IndexIn(owner, native)),
                occurrence == null ? null : new XAttribute("Occurrence", occurrence.Name), new XAttribute("Proxy", proxy != null));
        }

        private static object Entity(AssemblyComponentDefinition def, XElement e)
        {
            if (e == null) return null;
            string name = (string)e.Attribute("Occurrence");
            ComponentOccurrence occurrence = name == null ? null : def.Occurrences.items.FirstOrDefault(o => o.Name == name);
            ComponentDefinition owner = name == null ? def : occurrence?.Definition;
            if (owner == null) return null;
            int i = (int)e.Attribute("Index");
            object native;
            switch ((string)e.Attribute("Kind"))
            {
                case "WorkPlane": native = owner.WorkPlanes.items.ElementAtOrDefault(i); break;
                case "WorkAxis": native = owner.WorkAxes.items.ElementAtOrDefault(i); break;
                default: native = owner.WorkPoints.items.ElementAtOrDefault(i); break;
            }
            if (native == null || occurrence == null || (bool?)e.Attribute("Proxy") != true) return native;
            occurrence.CreateGeometryProxy(native, out object proxy);
            return proxy;
        }

        internal static void Write(Document doc, XElement root)
        {
            var asm = doc as AssemblyDocument;
            if (asm == null) return;
            AssemblyComponentDefinition def = asm.ComponentDefinition;
            var e = new XElement("AssemblyWork");
            foreach (WorkPlane w in def.workPlanes)
                e.Add(new XElement("WorkPlane", new XAttribute("Name", w.Name), new XAttribute("Visible", w.Visible), new XAttribute("Origin", w.IsCoordinateSystemElement),
                    Numbers(new Vector(w.Origin.X, w.Origin.Y, w.Origin.Z), w.XAxis, w.YAxis), DocumentFile.WriteAttributeSets(w)));
            foreach (WorkAxis w in def.workAxes)
                e.Add(new XElement("WorkAxis", new XAttribute("Name", w.Name), new XAttribute("Visible", w.Visible), new XAttribute("Origin", w.IsCoordinateSystemElement),
                    Numbers(new Vector(w.Line.RootPoint.X, w.Line.RootPoint.Y, w.Line.RootPoint.Z), w.Line.Direction.AsVector()), DocumentFile.WriteAttributeSets(w)));
            foreach (WorkPoint w in def.workPoints)
                e.Add(new XElement("WorkPoint", new XAttribute("Name", w.Name), new XAttribute("Visible", w.Visible), new XAttribute("Origin", w.IsCoordinateSystemElement),
                    Numbers(new Vector(w.Point.X, w.Point.Y, w.Point.Z)), DocumentFile.WriteAttributeSets(w)));
            foreach (AssemblyConstraint c in def.constraints)
                e.Add(new XElement("Constraint", new XAttribute("Kind", c.GetType().Name), new XAttribute("Name", c.Name ?? ""), new XAttribute("Suppressed", c.Suppressed),
                    new XAttribute("Parameter", Value(c)?.Name ?? ""), Entity(def, "One", c.EntityOne), Entity(def, "Two", c.EntityTwo), DocumentFile.WriteAttributeSets(c)));
            root.Add(e);
        }

        internal static void Read(Document doc, XElement root)
        {
            var asm = doc as AssemblyDocument;
            XElement e = root.Element("AssemblyWork");
            if (asm == null || e == null) return;
            AssemblyComponentDefinition def = asm.ComponentDefinition;
            def.WorkPlanes.GetType();
            int planes = 0, axes = 0, points = 0;
            foreach (XElement w in e.Elements())
            {
                InventorObject made = null;
                bool origin = (bool?)w.Attribute("Origin") == true, visible = (bool?)w.Attribute("Visible") ?? true;
                string name = (string)w.Attribute("Name");
                double[] v = w.Name == "Constraint" ? null : Doubles(w.Nodes().OfType<XText>().FirstOrDefault()?.Value ?? "");
                switch (w.Name.LocalName)
                {
                    case "WorkPlane":
                        made = origin ? def.workPlanes[planes] : new WorkPlane(def, name, new Point(v[0], v[1], v[2]), new Vector(v[3], v[4], v[5]), new Vector(v[6], v[7], v[8])) { Visible = visible };
                        if (!origin) def.workPlanes.Add((WorkPlane)made);
                        planes++;
                        break;
                    case "WorkAxis":
                        made = origin ? def.workAxes[axes] : new WorkAxis(def, name, new Point(v[0], v[1], v[2]), new UnitVector(v[3], v[4], v[5])) { Visible = visible };
                        if (!origin) def.workAxes.Add((WorkAxis)made);
                        axes++;
                        break;
                    case "WorkPoint":
                        made = origin ? def.workPoints[points] : new WorkPoint(def, name, new Point(v[0], v[1], v[2])) { Visible = visible };
                        if (!origin) def.workPoints.Add((WorkPoint)made);
                        points++;
                        break;
                    case "Constraint":
                        {
                            Parameter value = def.Parameters.items.FirstOrDefault(p => p.Name == (string)w.Attribute("Parameter"));
                            AssemblyConstraint c;
                            switch ((string)w.Attribute("Kind"))
                            {
                                case "MateConstraint": c = new MateConstraint { Offset = value }; break;
                                case "FlushConstraint": c = new FlushConstraint { Offset = value }; break;
                                case "AngleConstraint": c = new AngleConstraint { Angle = value }; break;
                                default: c = new InsertConstraint { Distance = value }; break;
                            }
                            c.definition = def;
                            c.Parent = def;
                            c.Name = name;
                            c.Suppressed = (bool?)w.Attribute("Suppressed") ?? false;
                            c.EntityOne = Entity(def, w.Element("One"));
                            c.EntityTwo = Entity(def, w.Element("Two"));
                            def.constraints.Add(c);
                            made = c;
                            break;
                        }
                }
                DocumentFile.ReadAttributeSets(made, w.Element("AttributeSets"));
                if (made is AssemblyConstraint learnt) ConstraintSolve.Learn(learnt);
            }
        }
    }
}
