// Stands in for the CAD system's parameters (namespace Inventor): model and user parameters of a
// component definition, with expressions ("10 mm", "d1 * 2", "sin(a)") evaluated to values in the
// API's units (cm, radians). Saved with the document.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Inventor
{
    public partial class Parameter
    {
        internal Parameters owner;
        private double value;
        private string expression;

        internal Parameter() { }

        internal Parameter(Parameters owner, string name, string units)
        {
            this.owner = owner;
            Name = name;
            Units = string.IsNullOrEmpty(units) ? "cm" : units;
        }

        public string Name { get; set; }

        /// <summary>Units of the parameter ("mm", "cm", "deg", "rad", "ul", …).</summary>
        public string Units { get; set; }

        public string Comment { get; set; } = "";

        public bool ExposedAsProperty { get; set; }

        public ComponentDefinition Parent { get { return owner == null ? null : owner.definition; } }

        /// <summary>The value in the API's units (cm, radians).</summary>
        public object Value
        {
            get { return value; }
            set
            {
                this.value = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                expression = null;
                MarkDirty();
            }
        }

        public double ModelValue { get { return value; } }

        /// <summary>The expression; a number alone is in the parameter's units.</summary>
        public string Expression
        {
            get { return expression ?? ExpressionEvaluator.Format(value, Units); }
            set
            {
                // The expression is evaluated only once, here; in this stub, parameters whose
                // expressions name this one keep their old values when it changes, unlike
                // Inventor, which recomputes the parameters that depend on it.
                double v = ExpressionEvaluator.Evaluate(value, Units, owner);
                expression = value;
                this.value = v;
                MarkDirty();
            }
        }

        internal void SetStored(double v, string expr)
        {
            value = v;
            expression = expr;
        }

        private void MarkDirty()
        {
            if (owner != null && owner.definition != null) owner.definition.Document.Dirty = true;
            if (owner != null && owner.definition is PartComponentDefinition part && part.buildRecipe != null) part.buildDirty = true;
        }

        public void Delete()
        {
            if (owner != null) owner.Remove(this);
        }
    }

    public partial class ModelParameter : Parameter
    {
        internal ModelParameter(Parameters owner, string name, string units) : base(owner, name, units) { }
    }

    public partial class UserParameter : Parameter
    {
        internal UserParameter(Parameters owner, string name, string units) : base(owner, name, units) { }
    }

    public partial class Parameters : InventorCollection<Parameter>
    {
        internal readonly ComponentDefinition definition;
        private int nextModel = 0;

        internal Parameters(ComponentDefinition definition)
        {
            this.definition = definition;
            Parent = definition;
        }

        internal override string NameOf(Parameter item) { return item.Name; }

        internal override Parameter Lookup(object index)
        {
            if (index is string s)
            {
                Parameter p = items.FirstOrDefault(x => x.Name == s) ?? items.FirstOrDefault(x => string.Equals(x.Name, s, StringComparison.OrdinalIgnoreCase));
                if (p == null) throw new ArgumentException("No parameter named '" + s + "'.");
                return p;
            }
            return Find(index);
        }

        internal Parameter TryGet(string name)
        {
            return items.FirstOrDefault(x => x.Name == name) ?? items.FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public ModelParameters ModelParameters { get { return new ModelParameters(this); } }

        public UserParameters UserParameters { get { return new UserParameters(this); } }

        public bool get_IsExpressionValid(string Expression, object UnitsSpecifier)
        {
            try { ExpressionEvaluator.Evaluate(Expression, Convert.ToString(UnitsSpecifier), this); return true; }
            catch { return false; }
        }

        internal T Add<T>(T p) where T : Parameter
        {
            if (TryGet(p.Name) != null) throw new ArgumentException("Parameter '" + p.Name + "' exists already.");
            AddItem(p);
            if (definition != null) definition.Document.Dirty = true;
            return p;
        }

        internal string NextModelName()
        {
            // past the names in use (read from a file)
            string name;
            do name = "d" + nextModel++; while (TryGet(name) != null);
            return name;
        }

        internal void Remove(Parameter p)
        {
            RemoveItem(p);
            if (definition != null) definition.Document.Dirty = true;
        }
    }

    public partial class ModelParameters : InventorCollection<ModelParameter>
    {
        private readonly Parameters all;

        internal ModelParameters(Parameters all)
        {
            this.all = all;
            Parent = all.Parent;
            items.AddRange(all.items.OfType<ModelParameter>());
        }

        internal override string NameOf(ModelParameter item) { return item.Name; }

        /// <summary>Adds a model parameter (features add theirs; templates bring named ones).</summary>
        public ModelParameter AddByValue(double Value, object UnitsSpecifier, string Name = null)
        {
            var p = all.Add(new ModelParameter(all, string.IsNullOrEmpty(Name) ? all.NextModelName() : Name, Convert.ToString(UnitsSpecifier)));
            p.SetStored(Value, null);
            return p;
        }

        public ModelParameter AddByExpression(string Expression, object UnitsSpecifier, string Name = null)
        {
            var p = all.Add(new ModelParameter(all, string.IsNullOrEmpty(Name) ? all.NextModelName() : Name, Convert.ToString(UnitsSpecifier)));
            p.Expression = Expression;
            return p;
        }
    }

    public partial class UserParameters : InventorCollection<UserParameter>
    {
        private readonly Parameters all;

        internal UserParameters(Parameters all)
        {
            this.all = all;
            Parent = all.Parent;
            items.AddRange(all.items.OfType<UserParameter>());
        }

        internal override string NameOf(UserParameter item) { return item.Name; }

        public UserParameter AddByValue(string Name, object Value, object UnitsSpecifier)
        {
            var p = all.Add(new UserParameter(all, Name, UnitsOf(UnitsSpecifier)));
            if (Value is string s) p.Expression = s;
            else p.SetStored(Convert.ToDouble(Value, CultureInfo.InvariantCulture), null);
            AddItem(p);
            return p;
        }

        public UserParameter AddByExpression(string Name, string Expression, object UnitsSpecifier)
        {
            var p = all.Add(new UserParameter(all, Name, UnitsOf(UnitsSpecifier)));
            p.Expression = Expression;
            AddItem(p);
            return p;
        }

        internal static string UnitsOf(object specifier)
        {
            if (specifier is UnitsTypeEnum u)
            {
                // Only these four UnitsTypeEnum values map to a unit string here; any other value,
                // such as kInchLengthUnits, becomes its enum name, which UnitFactor scales by 1.
                // Inventor converts every UnitsTypeEnum unit.
                switch (u)
                {
                    case UnitsTypeEnum.kMillimeterLengthUnits: return "mm";
                    case UnitsTypeEnum.kCentimeterLengthUnits: return "cm";
                    case UnitsTypeEnum.kDegreeAngleUnits: return "deg";
                    case UnitsTypeEnum.kUnitlessUnits: return "ul";
                }
            }
            return Convert.ToString(specifier, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>Evaluates parameter expressions: numbers with units, parameter names, + - * / ^, parentheses, functions.</summary>
    internal static class ExpressionEvaluator
    {
        private static double UnitFactor(string unit)
        {
            switch ((unit ?? "").Trim().ToLowerInvariant())
            {
                case "mm": return 0.1;
                case "cm": return 1;
                case "m": return 100;
                case "in": return 2.54;
                case "deg": case "°": return Math.PI / 180;
                case "rad": return 1;
                // Units missing from this switch, such as "ft", scale by 1 as the parameter's
                // unit, unlike Inventor, which converts them. After a number, such a word is not
                // taken as a unit, and the expression then fails as invalid.
                default: return 1;
            }
        }

        internal static string Format(double value, string units)
        {
            return (value / UnitFactor(units)).ToString("R", CultureInfo.InvariantCulture) + (string.IsNullOrEmpty(units) || units == "ul" ? "" : " " + units);
        }

        internal static double Evaluate(string expression, string units, Parameters scope) { return Evaluate(expression, units, scope, null); }

        /// <summary>With a value for the variable t (the stand-in's build curves).</summary>
        internal static double Evaluate(string expression, string units, Parameters scope, double? t)
        {
            // A lone number is in the parameter's units; inside a longer expression numbers without a unit are plain factors.
            bool lone = System.Text.RegularExpressions.Regex.IsMatch(expression ?? "", @"^\s*[-+]?(\d+\.?\d*|\.\d+)([eE][-+]?\d+)?\s*$");
            var p = new Parser(expression ?? "", lone ? units : "ul", scope) { t = t };
            double v = p.Expr();
            p.SkipSpace();
            if (!p.AtEnd) throw new ArgumentException("Invalid expression: " + expression);
            return v;
        }

        private sealed class Parser
        {
            private readonly string s;
            private readonly string units;
            private readonly Parameters scope;
            private int i;
            internal double? t;

            public Parser(string s, string units, Parameters scope) { this.s = s; this.units = units; this.scope = scope; }

            public bool AtEnd { get { return i >= s.Length; } }

            public void SkipSpace() { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; }

            private bool Take(char c)
            {
                SkipSpace();
                if (i < s.Length && s[i] == c) { i++; return true; }
                return false;
            }

            public double Expr()
            {
                double v = Term();
                while (true)
                {
                    if (Take('+')) v += Term();
                    else if (Take('-')) v -= Term();
                    else return v;
                }
            }

            private double Term()
            {
                double v = Power();
                while (true)
                {
                    if (Take('*')) v *= Power();
                    else if (Take('/')) v /= Power();
                    else return v;
                }
            }

            private double Power()
            {
                double v = Unary();
                if (Take('^')) v = Math.Pow(v, Power());
                return v;
            }

            private double Unary()
            {
                if (Take('-')) return -Unary();
                if (Take('+')) return Unary();
                return Primary();
            }

            private string Word()
            {
                SkipSpace();
                int start = i;
                while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '°')) i++;
                return s.Substring(start, i - start);
            }

            private double Primary()
            {
                SkipSpace();
                if (Take('('))
                {
                    double v = Expr();
                    if (!Take(')')) throw new ArgumentException("Missing ) in " + s);
                    return v;
                }
                if (i < s.Length && (char.IsDigit(s[i]) || s[i] == '.'))
                {
                    int start = i;
                    while (i < s.Length && (char.IsDigit(s[i]) || s[i] == '.' || s[i] == 'e' || s[i] == 'E' ||
                           ((s[i] == '-' || s[i] == '+') && i > start && (s[i - 1] == 'e' || s[i - 1] == 'E')))) i++;
                    double number = double.Parse(s.Substring(start, i - start), CultureInfo.InvariantCulture);
                    int save = i;
                    string unit = Word();
                    if (unit.Length > 0 && (UnitFactor(unit) != 1 || unit == "cm" || unit == "rad" || unit == "ul")) return number * UnitFactor(unit);
                    i = save;
                    return number * UnitFactor(units);
                }
                string name = Word();
                if (name.Length == 0) throw new ArgumentException("Invalid expression: " + s);
                // Only pi and these eight functions are known here. Other functions of Inventor's
                // expression language, such as ln, exp or floor, end in "Unknown name" unless a
                // parameter has that name.
                switch (name.ToLowerInvariant())
                {
                    case "pi": case "pi_": return Math.PI;
                    case "sin": return Math.Sin(Call());
                    case "cos": return Math.Cos(Call());
                    case "tan": return Math.Tan(Call());
                    case "asin": return Math.Asin(Call());
                    case "acos": return Math.Acos(Call());
                    case "atan": return Math.Atan(Call());
                    case "sqrt": return Math.Sqrt(Call());
                    case "abs": return Math.Abs(Call());
                }
                if (name == "t" && t.HasValue) return t.Value;
                Parameter p = scope == null ? null : scope.TryGet(name);
                if (p == null) throw new ArgumentException("Unknown name '" + name + "' in " + s);
                return (double)p.Value;
            }

            private double Call()
            {
                if (!Take('(')) throw new ArgumentException("Missing ( in " + s);
                double v = Expr();
                if (!Take(')')) throw new ArgumentException("Missing ) in " + s);
                return v;
            }
        }
    }

    internal static class ParameterFile
    {
        internal static void Write(Document doc, XElement root)
        {
            ComponentDefinition def = doc.ComponentDefinitionBase;
            if (def == null || def.parameters == null || def.parameters.Count == 0) return;
            var e = new XElement("Parameters");
            foreach (Parameter p in def.parameters.items)
                e.Add(new XElement(p is UserParameter ? "User" : "Model", new XAttribute("Name", p.Name), new XAttribute("Units", p.Units),
                    new XAttribute("Value", ((double)p.Value).ToString("R", CultureInfo.InvariantCulture)), new XAttribute("Expression", p.Expression), new XAttribute("Comment", p.Comment)));
            root.Add(e);
        }

        internal static void Read(Document doc, XElement root)
        {
            ComponentDefinition def = doc.ComponentDefinitionBase;
            XElement e = root.Element("Parameters");
            if (def == null || e == null) return;
            foreach (XElement pe in e.Elements())
            {
                string name = (string)pe.Attribute("Name"), units = (string)pe.Attribute("Units");
                Parameter p = pe.Name == "User" ? (Parameter)new UserParameter(def.Parameters, name, units) : new ModelParameter(def.Parameters, name, units);
                p.SetStored(double.Parse((string)pe.Attribute("Value"), CultureInfo.InvariantCulture), (string)pe.Attribute("Expression"));
                p.Comment = (string)pe.Attribute("Comment") ?? "";
                def.Parameters.Add(p);
            }
        }
    }

    public partial class ComponentDefinition
    {
        internal Parameters parameters;

        public Parameters Parameters
        {
            get
            {
                if (parameters == null) parameters = new Parameters(this);
                return parameters;
            }
        }
    }
}
