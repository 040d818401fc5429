/*
 * Docks Inventor assembly components along an optical axis or behind another component. Each
 * placement is held by three tagged assembly constraints and a user parameter that holds the gap
 * in millimetres. Dock works out where the component's near vertex must sit from the ray-traced
 * extents of both components, sets the transformation directly, then adds a mate on the X axes, a
 * flush or mate with an offset expression on the YZ planes, and a flush on the XY planes. Every
 * docked component records its reference, parameter name, direction and constraint id as
 * attributes; State reads them back and flags the dock as broken when a piece is missing. Release
 * undoes a dock without moving the component, and Dock releases and then re-docks the components
 * that follow the one being moved, so chains keep their order.
 */
using Inventor;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace ralneDex.Optics
{
    /// <summary>
    /// Places one component behind the last vertex of the optical system and keeps it there.
    /// </summary>
    internal static class OpticalPlacement
    {
        /// <summary>
        /// Attribute names stored on a docked component: the reference ("axis:" or "part:" plus an
        /// id or name), the name of its gap parameter, "1" or "0" for reversed, and the id its
        /// constraints share. Release removes exactly these four.
        /// </summary>
        private const string Reference = "FX64_Position_Reference";
        private const string Parameter = "FX64_Position_Parameter";
        private const string Reversed = "FX64_Position_Reversed";
        private const string Identity = "FX64_Position_Id";
        /// <summary>
        /// Name of the attribute set put on each constraint that Dock creates. Its "Id" item
        /// matches the component's Identity attribute, and Constraints uses it to find the three
        /// constraints of one dock.
        /// </summary>
        private const string ConstraintSet = "FX64_Position";

        /// <summary>
        /// Case-insensitive lookup among the top-level occurrences only. Returns null when no name
        /// matches, which the broken check in State and the walk in DependsOn rely on.
        /// </summary>
        internal static ComponentOccurrence Find(AssemblyDocument asm, string name)
        {
            return asm.ComponentDefinition.Occurrences.OfType<ComponentOccurrence>()
                .FirstOrDefault(o => string.Equals(o.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Where a component lies along its own axis.
        /// A ray is traced through its surface bodies and every hit is listed; when the ray
        /// finds too little, the range box of the definition stands in.
        /// </summary>
        internal static void Extent(ComponentOccurrence occurrence, out double minimum, out double maximum)
        {
            // Lengths here are in Inventor's internal centimetres. The ray starts at X = -10000 on
            // the definition's own X axis (Y = Z = 0) and runs toward +X, so it meets the surfaces
            // that cross that axis.
            var ray = FX64_Utility.InvApp.TransientGeometry;
            var hits = new List<double>();
            var def = occurrence.Definition;
            var asm = def as AssemblyComponentDefinition;
            // For a subassembly the bodies are taken from its own occurrences, so a nested group
            // of parts is traced as one whole.
            var surfaces = asm != null
                ? asm.Occurrences.OfType<ComponentOccurrence>().SelectMany(o => o.SurfaceBodies.OfType<SurfaceBody>())
                : def.SurfaceBodies.OfType<SurfaceBody>();

            // The try wraps each body separately: a body whose trace throws is logged and skipped,
            // while the hits from the other bodies still count.
            foreach (var body in surfaces)
            try
            {
                body.FindUsingRay(ray.CreatePoint(-10000, 0, 0), ray.CreateUnitVector(1, 0, 0), 1e-4,
                                  out _, out ObjectsEnumerator hit, false);
                for (int i = 1; i <= hit.Count; i++) hits.Add(((Point)hit[i]).X);
            }
            catch (Exception x) { FX64_Utility.LogException(x); }

            // Two distinct hits are needed to give a thickness. For example, hits at -0.5, 0.2 and
            // 0.5 give minimum -0.5 and maximum 0.5, while a single hit, or hits spread by at most
            // 1e-6, fall back to the range box.
            if (hits.Count >= 2 && hits.Max() - hits.Min() > 1e-6)
            {
                minimum = hits.Min();
                maximum = hits.Max();
                return;
            }
            // The range box bounds the whole definition, so geometry away from the axis can widen
            // the extent here, where the ray would have missed it.
            var box = occurrence.Definition.RangeBox;
            minimum = box.MinPoint.X;
            maximum = box.MaxPoint.X;
        }

        /// <summary>
        /// Reads the dock back from the attributes. With no reference attribute, the freshly
        /// created DockState is returned untouched.
        /// </summary>
        internal static DockState State(AssemblyDocument asm, ComponentOccurrence occurrence)
        {
            var state = new DockState();
            string reference = occurrence.GetAttribute(Reference, "");
            if (string.IsNullOrEmpty(reference)) return state;
            state.Docked = true;
            state.Reversed = occurrence.GetAttribute(Reversed, "") == "1";
            state.Parameter = occurrence.GetAttribute(Parameter, "") ?? "";
            // Both prefixes are five characters long, so Substring(5) strips "axis:" and "part:"
            // alike; any other prefix is also read as a component name.
            if (reference.StartsWith("axis:")) state.AxisId = reference.Substring(5);
            else state.Component = reference.Substring(5);
            var parameter = UserParameter(asm, state.Parameter);
            // Parameter values come back in centimetres, so multiplying by 10 gives the gap in
            // millimetres; for example, 2.5 becomes 25.
            if (parameter != null) state.Gap = Convert.ToDouble(parameter.Value) * 10;

            string id = occurrence.GetAttribute(Identity, "") ?? "";
            // A dock counts as broken when its gap parameter is gone, fewer than the three
            // constraints Dock creates still carry its id, or its referenced component or axis no
            // longer resolves.
            state.Broken = parameter == null || Constraints(asm, id).Count < 3 ||
                           (state.Component != null && Find(asm, state.Component) == null) ||
                           (state.AxisId != null && OpticalAxis.Find(asm, state.AxisId, true) == null);
            return state;
        }

        /// <summary>
        /// Short status text: free, reference missing, or the gap followed by the component or axis
        /// name. The german flag picks the literal German text; otherwise the English text goes
        /// through Lang.Tr.
        /// </summary>
        internal static string Describe(AssemblyDocument asm, ComponentOccurrence occurrence, bool german)
        {
            var state = State(asm, occurrence);
            if (!state.Docked) return german ? "frei" : Lang.Tr("free");
            if (state.Broken) return german ? "Bezug fehlt" : Lang.Tr("reference missing");
            // Formatted in the current culture with up to three decimals; for example, 12.5 gives
            // "12.5 mm".
            string gap = state.Gap.ToString("0.###") + " mm";
            if (state.Component != null) return gap + (german ? " hinter " : Lang.Tr(" behind ")) + state.Component;
            var axis = OpticalAxis.Find(asm, state.AxisId, german);
            return gap + (german ? " auf " : Lang.Tr(" on ")) + axis.Name;
        }

        /// <summary>Components whose reference is the given one, with the gap they hold.</summary>
        internal static List<(string Name, double Gap, bool Reversed)> Followers(AssemblyDocument asm, string reference)
        {
            // Compares the raw Reference attribute with a full reference such as "part:Lens1", so
            // only direct followers are listed. Gap is 0 for a follower whose parameter is
            // missing.
            return asm.ComponentDefinition.Occurrences.OfType<ComponentOccurrence>()
                .Where(o => string.Equals(o.GetAttribute(Reference, ""), reference, StringComparison.OrdinalIgnoreCase))
                .Select(o => (o.Name, State(asm, o).Gap, o.GetAttribute(Reversed, "") == "1"))
                .ToList();
        }

        internal static void Dock(AssemblyDocument asm, ComponentOccurrence occurrence, OpticalAxis axis,
                                  ComponentOccurrence behind, double gap, bool reversed, bool german)
        {
            // Nested occurrences are refused, both for the component being docked and for a
            // component used as the reference.
            if (occurrence.ParentOccurrence != null)
                throw new InvalidOperationException(german ? "Nur Bauteile direkt in der Baugruppe lassen sich ankoppeln." :
                    Lang.Tr("Only components directly in the assembly can be docked."));
            // Exactly one of axis and behind must be given; passing both or neither throws.
            if ((axis == null) == (behind == null))
                throw new ArgumentException(FX64_Utility.T("Achse oder Bauteil als Bezug angeben.", Lang.Tr("Give an axis or a component as the reference.")));
            if (behind != null)
            {
                if (behind.ParentOccurrence != null)
                    throw new InvalidOperationException(german ? "Der Bezug muss direkt in der Baugruppe liegen." :
                        Lang.Tr("The reference must be directly in the assembly."));
                // Walks the reference chain starting at behind. If it reaches this component,
                // docking would close a loop, for example A behind B while B already sits behind
                // A.
                if (DependsOn(asm, behind, occurrence.Name))
                    throw new InvalidOperationException(german ? "Der Bezug hängt selbst an diesem Bauteil." :
                        Lang.Tr("The reference itself depends on this component."));
            }

            var state = State(asm, occurrence);
            string reference = axis != null ? "axis:" + axis.Id : "part:" + behind.Name;

            // Already where it should be: do not re-place, only the gap follows.
            if (state.Docked && !state.Broken && state.Reversed == reversed &&
                occurrence.GetAttribute(Reference, "") == reference)
            {
                // Only the gap changes here. The offset expression reads the parameter, so setting
                // it moves the component, but the offsets are not refitted to the current extents;
                // FitVertices does that.
                UserParameter(asm, state.Parameter).Expression = Millimetres(gap);
                asm.Update2(true);
                return;
            }

            var app = FX64_Utility.InvApp;
            var asmDef = asm.ComponentDefinition;
            // Direct followers are read before anything is released, because Release deletes their
            // Reference attribute. Releasing them grounds them in place so they do not follow this
            // component's move; they are re-docked at the end with their old gap and direction.
            var followers = Followers(asm, "part:" + occurrence.Name);
            foreach (var f in followers) Release(asm, Find(asm, f.Name));
            // An existing dock is undone first, so its constraints and parameter cannot pull
            // against the new ones.
            if (state.Docked) Release(asm, occurrence);

            object axisProxy, startProxy, rollProxy;
            double[] originError, direction, roll;
            double bookend, sideIn;
            if (axis != null)
            {
                // An axis reference supplies its own line, start and roll features, origin and
                // direction. The reference vertex lies at the axis origin, so bookend is 0.
                axisProxy = axis.Line;
                startProxy = axis.Start;
                rollProxy = axis.Roll;
                originError = axis.Origin;
                direction = axis.Direction;
                var normal = axis.Roll.Plane.Normal;
                roll = new[] { normal.X, normal.Y, normal.Z };
                bookend = 0;
                sideIn = 1;
            }
            else
            {
                // sideIn is -1 when the reference component is itself docked reversed. Its X
                // column is then flipped, so direction points out of its far side.
                sideIn = Extensions.GetAttribute<string>(behind, Reversed, "") == "1" ? -1 : 1;
                axisProxy = Proxy(behind, Work(behind, w => w.Axis));
                startProxy = Proxy(behind, Work(behind, w => w.Start));
                rollProxy = Proxy(behind, Work(behind, w => w.Roll));
                var anchor = behind.Transformation;
                originError = new[] { anchor.get_Cell(1, 4), anchor.get_Cell(2, 4), anchor.get_Cell(3, 4) };
                direction = new[] { sideIn * anchor.get_Cell(1, 1), sideIn * anchor.get_Cell(2, 1), sideIn * anchor.get_Cell(3, 1) };
                roll = new[] { anchor.get_Cell(1, 3), anchor.get_Cell(2, 3), anchor.get_Cell(3, 3) };
                Extent(behind, out double lownode, out double highnode);
                // bookend is how far the reference's exit vertex lies from its origin along
                // direction: the high end when it faces forward, minus the low end when reversed.
                // For example, an extent of -0.3 to 0.5 gives 0.5 forward or 0.3 reversed.
                bookend = sideIn > 0 ? highnode : -lownode;
            }

            // An undocked reference is grounded so it stays fixed while the new constraints are
            // solved; a docked reference is held by its own constraints.
            if (behind != null && !State(asm, behind).Docked) behind.Grounded = true;
            Extent(occurrence, out double low, out double high);
            double sideOut = reversed ? -1 : 1;
            // nearest is the distance from this component's origin back to its vertex that faces
            // the reference: -low when facing forward, high when reversed.
            double nearest = sideOut > 0 ? -low : high;
            // target is in centimetres. For example, bookend 0.5, gap 20 mm and nearest 0.4 give
            // 0.5 + 2 + 0.4 = 2.9, which puts the near vertex at 2.5, exactly 2 cm past the
            // reference's far vertex.
            double target = bookend + gap / 10 + nearest;

            occurrence.Grounded = false;
            var heading = new[] { sideOut * direction[0], sideOut * direction[1], sideOut * direction[2] };
            // normal2 is roll × heading, the Y column that makes heading, normal2 and roll a
            // right-handed X, Y, Z frame.
            var normal2 = new[] { roll[1] * heading[2] - roll[2] * heading[1],
                                  roll[2] * heading[0] - roll[0] * heading[2],
                                  roll[0] * heading[1] - roll[1] * heading[0] };
            // The pose is written directly before any constraint exists. The start-plane offset
            // added below equals target in millimetres, so the constraints describe this same
            // pose.
            var matrix = app.TransientGeometry.CreateMatrix();
            for (int i = 0; i < 3; i++)
            {
                matrix.set_Cell(i + 1, 1, heading[i]);
                matrix.set_Cell(i + 1, 2, normal2[i]);
                matrix.set_Cell(i + 1, 3, roll[i]);
                matrix.set_Cell(i + 1, 4, originError[i] + target * direction[i]);
            }
            occurrence.Transformation = matrix;

            // The parameter name is built from the component name and made unique. The user
            // parameter holds the gap in millimetres and is the part of the offset a user edits.
            string parameter = Free(asm, "Abstand_" + Plain(occurrence.Name));
            asmDef.Parameters.UserParameters.AddByExpression(parameter, Millimetres(gap), "mm");
            // The offset is the gap parameter plus bookend + nearest in millimetres, negated when
            // the reference is reversed.
            string offset = Offset(parameter, bookend + nearest, sideIn);

            // A short random id ties the three constraints to this component; State, Release and
            // FitVertices find them by it.
            string id = Guid.NewGuid().ToString("N").Substring(0, 8);
            // Three constraints follow: the X axes mated, the YZ start planes set apart by the
            // offset, and the XY roll planes flush.
            Mark(asmDef.Constraints.AddMateConstraint(axisProxy, Proxy(occurrence, Work(occurrence, w => w.Axis)),
                0, InferredTypeEnum.kNoInference, InferredTypeEnum.kNoInference).AttributeSets, id);
            var startAnchor = Proxy(occurrence, Work(occurrence, w => w.Start));
            // When both components face the same way, the start planes' normals agree and a flush
            // is used; otherwise they are opposed and a mate is used, each with the same offset.
            if (sideOut == sideIn)
                Mark(asmDef.Constraints.AddFlushConstraint(startProxy, startAnchor, offset).AttributeSets, id);
            else
                Mark(asmDef.Constraints.AddMateConstraint(startProxy, startAnchor, offset, InferredTypeEnum.kNoInference,
                    InferredTypeEnum.kNoInference).AttributeSets, id);
            Mark(asmDef.Constraints.AddFlushConstraint(rollProxy, Proxy(occurrence, Work(occurrence, w => w.Roll)), 0).AttributeSets, id);

            // The attributes are written only after all constraints exist; State reads the dock
            // from them.
            occurrence.SetAttribute(Reference, reference, ValueTypeEnum.kStringType);
            occurrence.SetAttribute(Parameter, parameter, ValueTypeEnum.kStringType);
            occurrence.SetAttribute(Reversed, reversed ? "1" : "0", ValueTypeEnum.kStringType);
            occurrence.SetAttribute(Identity, id, ValueTypeEnum.kStringType);
            asm.Update2(true);

            // Anything that referred to this component is left where it lay; follow it.
            foreach (var f in followers) Dock(asm, Find(asm, f.Name), null, occurrence, f.Gap, f.Reversed, german);
        }

        /// <summary>
        /// Refits the offsets of a docked component and its direct followers to the extents
        /// the components have in their current placement.
        /// </summary>
        internal static void FitVertices(AssemblyDocument asm, ComponentOccurrence occurrence)
        {
            // Only the component and its direct followers are refitted; components further down
            // the chain are not.
            var chain = new List<ComponentOccurrence> { occurrence };
            chain.AddRange(Followers(asm, "part:" + occurrence.Name).Select(f => Find(asm, f.Name)));
            foreach (var component in chain)
            {
                var state = State(asm, component);
                // Free or broken components are skipped. An axis reference keeps bookend 0 and
                // sideIn 1.
                if (!state.Docked || state.Broken) continue;
                double sideIn = 1, bookend = 0;
                if (state.Component != null)
                {
                    // State has already confirmed that the referenced component exists, so Find
                    // returns it here.
                    var behind = Find(asm, state.Component);
                    sideIn = behind.GetAttribute(Reversed, "") == "1" ? -1 : 1;
                    Extent(behind, out double low, out double high);
                    bookend = sideIn > 0 ? high : -low;
                }
                Extent(component, out double back, out double front);
                double sideOut = state.Reversed ? -1 : 1;
                double nearest = sideOut > 0 ? -back : front;
                string offset = Offset(state.Parameter, bookend + nearest, sideIn);
                // Only constraints whose offset expression mentions the gap parameter receive the
                // new offset, which leaves the zero-offset axis and roll constraints as they are.
                foreach (AssemblyConstraint constraint in Constraints(asm, component.GetAttribute(Identity, "") ?? ""))
                {
                    Parameter parameter = (constraint as MateConstraint)?.Offset ?? (constraint as FlushConstraint)?.Offset;
                    if (parameter != null && parameter.Expression.Contains(state.Parameter))
                        parameter.Expression = offset;
                }
            }
            asm.Update2(true);
        }

        /// <summary>
        /// The gap parameter plus the distance to the vertices; on the backward side the whole
        /// expression is negated.
        /// </summary>
        private static string Offset(string parameter, double toVertices, double side)
        {
            // toVertices is in centimetres and is written in millimetres. For example,
            // "Abstand_Lens_1" with 0.9 gives "Abstand_Lens_1 + 9 mm", or "-(Abstand_Lens_1 + 9
            // mm)" for side -1.
            string sum = parameter + " + " + Millimetres(toVertices * 10);
            return side < 0 ? "-(" + sum + ")" : sum;
        }

        /// <summary>
        /// Lets a component go: its constraints are deleted, its transformation is re-expressed so
        /// that it neither jumps nor inherits the movement of what it was referred to.
        /// </summary>
        internal static void Release(AssemblyDocument asm, ComponentOccurrence occurrence)
        {
            string id = occurrence.GetAttribute(Identity, "") ?? "";
            string parameter = occurrence.GetAttribute(Parameter, "") ?? "";
            // Without a constraint id the component is treated as free, and nothing changes.
            if (id == "") return;

            // The transformation is captured before the constraints are deleted and written back
            // afterwards, so the component keeps the pose it had while docked.
            var matrix = occurrence.Transformation;
            foreach (AssemblyConstraint constraint in Constraints(asm, id))
                constraint.Delete();
            // A parameter that cannot be deleted is only logged, so the release still completes.
            try { UserParameter(asm, parameter)?.Delete(); } catch (Exception x) { FX64_Utility.LogException(x); }
            occurrence.Transformation = matrix;
            occurrence.Grounded = true;
            // Only the four dock attributes are removed from this set; any other items in it stay.
            if (occurrence.AttributeSets.get_NameIsUsed("FX64_Optic_Attributes"))
            {
                AttributeSet set = occurrence.AttributeSets.get_Item("FX64_Optic_Attributes");
                foreach (string name in new[] { Reference, Parameter, Reversed, Identity })
                    if (set.get_NameIsUsed(name)) set.get_Item(name).Delete();
            }
            asm.Update2(true);
        }

        /// <summary>Places a component at a freely typed position with freely typed angles.</summary>
        internal static void Place(AssemblyDocument asm, ComponentOccurrence occurrence, double[] position, double[] angles)
        {
            // Any dock is released first, so no constraint pulls the component away from the typed
            // pose.
            Release(asm, occurrence);
            var geo = FX64_Utility.InvApp.TransientGeometry;
            var matrix = geo.CreateMatrix();
            // Rotations about X, Y and Z are combined in that order; angles are in degrees, about
            // the origin.
            for (int axis = 0; axis < 3; axis++)
            {
                var rotation = geo.CreateMatrix();
                rotation.SetToRotation(angles[axis] * Math.PI / 180, geo.CreateVector(axis == 0 ? 1 : 0, axis == 1 ? 1 : 0, axis == 2 ? 1 : 0),
                    geo.CreatePoint(0, 0, 0));
                matrix.MultiplyBy(rotation);
            }
            // Positions are given in millimetres and stored in centimetres; for example, 25
            // becomes 2.5.
            matrix.SetTranslation(geo.CreateVector(position[0] / 10, position[1] / 10, position[2] / 10), false);
            occurrence.Transformation = matrix;
            asm.Update2(true);
        }

        /// <summary>
        /// Returns the pose in the units Place takes: millimetres for position, with the angles
        /// taken from EulerAngles.
        /// </summary>
        internal static void Read(ComponentOccurrence occurrence, out double[] position, out double[] angles)
        {
            var matrix = occurrence.Transformation;
            position = new[] { matrix.get_Cell(1, 4) * 10, matrix.get_Cell(2, 4) * 10, matrix.get_Cell(3, 4) * 10 };
            var euler = new ralneDex.Controls.EulerAngles(matrix, true);
            angles = new[] { euler.X1, euler.Y1, euler.Z1 };
        }

        /// <summary>
        /// Follows part references starting at occurrence and returns true if the chain reaches
        /// name. The seen set stops the walk on a loop, and a missing or axis reference ends it.
        /// </summary>
        private static bool DependsOn(AssemblyDocument asm, ComponentOccurrence occurrence, string name)
        {
            var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            while (occurrence != null && seen.Add(occurrence.Name))
            {
                if (string.Equals(occurrence.Name, name, StringComparison.OrdinalIgnoreCase)) return true;
                string reference = occurrence.GetAttribute(Reference, "") ?? "";
                occurrence = reference.StartsWith("part:") ? Find(asm, reference.Substring(5)) : null;
            }
            return false;
        }

        /// <summary>
        /// Picks from the definition's origin features: work axis 1 (X), work plane 1 (YZ) as start
        /// and work plane 3 (XY) as roll. A definition that is neither an assembly nor a part
        /// throws on the cast.
        /// </summary>
        private static object Work(ComponentOccurrence occurrence, Func<Origins, object> pick)
        {
            var def = occurrence.Definition;
            var origin = new Origins();
            if (def is AssemblyComponentDefinition asm)
            {
                origin.Axis = asm.WorkAxes[1];
                origin.Start = asm.WorkPlanes[1];
                origin.Roll = asm.WorkPlanes[3];
            }
            else
            {
                var part = (PartComponentDefinition)def;
                origin.Axis = part.WorkAxes[1];
                origin.Start = part.WorkPlanes[1];
                origin.Roll = part.WorkPlanes[3];
            }
            return pick(origin);
        }

        /// <summary>
        /// Re-expresses a feature of the component's definition in the assembly's context, so
        /// assembly constraints can use it.
        /// </summary>
        private static object Proxy(ComponentOccurrence occurrence, object item)
        {
            occurrence.CreateGeometryProxy(item, out object proxy);
            return proxy;
        }

        /// <summary>
        /// Collects every top-level constraint whose FX64_Position set has an Id equal to id.
        /// </summary>
        private static List<AssemblyConstraint> Constraints(AssemblyDocument asm, string id)
        {
            return asm.ComponentDefinition.Constraints.OfType<AssemblyConstraint>()
                .Where(c => c.AttributeSets.get_NameIsUsed(ConstraintSet) &&
                            Convert.ToString(c.AttributeSets.get_Item(ConstraintSet).get_Item("Id").Value) == id)
                .ToList();
        }

        private static void Mark(AttributeSets sets, string id)
        {
            sets.Add(ConstraintSet, false).Add("Id", ValueTypeEnum.kStringType, id);
        }

        /// <summary>
        /// Exact, case-sensitive name match; returns null for an empty name or when no parameter
        /// matches.
        /// </summary>
        private static UserParameter UserParameter(AssemblyDocument asm, string name)
        {
            return string.IsNullOrEmpty(name)
                ? null
                : asm.ComponentDefinition.Parameters.UserParameters.Cast<UserParameter>().FirstOrDefault(p => p.Name == name);
        }

        /// <summary>
        /// The invariant culture keeps a decimal point in the expression whatever the locale. For
        /// example, 12.5 gives "12.5 mm" and 0.1234567 gives "0.123457 mm".
        /// </summary>
        private static string Millimetres(double value)
        {
            return value.ToString("0.######", CultureInfo.InvariantCulture) + " mm";
        }

        /// <summary>
        /// Replaces each character that is not an ASCII letter or digit with '_' and trims
        /// underscores at both ends; for example, "Lens:1" becomes "Lens_1".
        /// </summary>
        private static string Plain(string name)
        {
            var sb = new System.Text.StringBuilder();
            foreach (char c in name) sb.Append(c < 128 && char.IsLetterOrDigit(c) ? c : '_');
            return sb.ToString().Trim('_');
        }

        /// <summary>
        /// Checks every parameter, not only user parameters, case-insensitively, appending _2, _3
        /// and so on. For example, if "Abstand_Lens_1" is taken the result is "Abstand_Lens_1_2".
        /// </summary>
        private static string Free(AssemblyDocument asm, string name)
        {
            var existing = new HashSet<string>(asm.ComponentDefinition.Parameters.OfType<Parameter>().Select(p => p.Name), StringComparer.OrdinalIgnoreCase);
            string candidate = name;
            for (int i = 2; existing.Contains(candidate); i++) candidate = name + "_" + i;
            return candidate;
        }

        /// <summary>
        /// Holds the three origin features that Work chooses from.
        /// </summary>
        private sealed class Origins
        {
            internal object Axis, Start, Roll;
        }
    }

    /// <summary>
    /// A row of plain fields; nothing in this file reads or fills it.
    /// </summary>
    internal sealed class SystemRow
    {
        internal string Name = "", Type = "";
        internal double Gap, Entry, Exit;
        internal bool Reversed, Docked;
    }

    /// <summary>
    /// The lists start empty rather than null.
    /// </summary>
    internal sealed class SystemModel
    {
        internal List<KeyValuePair<string, string>> Axes = new List<KeyValuePair<string, string>>();
        internal string AxisId = "";
        internal List<SystemRow> Rows = new List<SystemRow>();
        internal List<SystemRow> Others = new List<SystemRow>();
    }
}
