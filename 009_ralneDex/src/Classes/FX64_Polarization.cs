using System;
using Inventor;

namespace ralneDex.Classes
{
    /// <summary>
    /// Polarization of a light source (attributes of its occurrence) and of a polarization
    /// element on a face (attributes of the face), as the polarization dialog, the inserts and
    /// the export to the ray tracer read and write them. All are kept in the set
    /// "FX64_Optic_Attributes" like the other optic attributes.
    /// </summary>
    public static class FX64_Polarization
    {
        /// <summary>Source types; position 0 is unpolarized light (exported as no polarization), the others are exported as position - 1.</summary>
        public static readonly string[] SourceTypes = { "", "Linear", "CircularRight", "CircularLeft" };
        public static readonly string[] SourceNamesEnglish = { "unpolarised", "linear", "circular, right", "circular, left" };
        public static readonly string[] SourceNamesGerman = { "unpolarisiert", "linear", "zirkular, rechts", "zirkular, links" };

        /// <summary>Element types; the export gives the ray tracer the position in this list.</summary>
        public static readonly string[] Elements = { "Polarizer", "Retarder", "Splitter" };
        public static readonly string[] ElementNamesEnglish = { "Polariser", "Retarder", "Polarising splitter" };
        public static readonly string[] ElementNamesGerman = { "Polarisator", "Verzoegerungsplatte", "Polteiler" };

        private const string SourceType = "FX64_LightSource_Polarization";
        private const string SourceAngle = "FX64_LightSource_PolarizationAngle";
        private const string SourceDegree = "FX64_LightSource_PolarizationDegree";
        private const string ElementType = "FX64_Polarization_Element";
        private const string ElementAngle = "FX64_Polarization_Angle";
        private const string ElementRetardance = "FX64_Polarization_Retardance";

        /// <summary>Polarization of a source: angle of the axis in degrees, degree as a fraction (1 = fully polarized).</summary>
        public class Source
        {
            public string Type = "";
            public double Angle;
            public double Degree = 1;
        }

        /// <summary>Polarization element of a face: angle of its axis and retardance, both in degrees.</summary>
        public class Element
        {
            public string Type = "";
            public double Angle;
            public double Retardance = 90;
        }

        /// <summary>The source's polarization; unpolarized when none is stored.</summary>
        public static Source ReadSource(ComponentOccurrence occurrence) => new Source
        {
            Type = occurrence.GetAttribute(SourceType, ""),
            Angle = occurrence.GetAttribute(SourceAngle, 0.0),
            Degree = occurrence.GetAttribute(SourceDegree, 1.0)
        };

        public static void WriteSource(ComponentOccurrence occurrence, Source source)
        {
            occurrence.SetAttribute(SourceType, source.Type ?? "");
            occurrence.SetAttribute(SourceAngle, source.Angle, ValueTypeEnum.kDoubleType);
            occurrence.SetAttribute(SourceDegree, source.Degree, ValueTypeEnum.kDoubleType);
        }

        /// <summary>The element on the face, a null reference if it has none.</summary>
        public static Element ReadElement(Face face)
            => ReadElement(face.AttributeSets.NameIsUsed["FX64_Optic_Attributes"] ? face.AttributeSets["FX64_Optic_Attributes"] : null);

        /// <summary>The element in the face's optic attribute set, a null reference if there is none.</summary>
        public static Element ReadElement(AttributeSet faceAttributes)
        {
            if (faceAttributes == null || !faceAttributes.NameIsUsed[ElementType]) return null;
            string type = Convert.ToString(faceAttributes[ElementType].Value);
            if (string.IsNullOrEmpty(type)) return null;
            return new Element
            {
                Type = type,
                Angle = faceAttributes.NameIsUsed[ElementAngle] ? Convert.ToDouble(faceAttributes[ElementAngle].Value) : 0,
                Retardance = faceAttributes.NameIsUsed[ElementRetardance] ? Convert.ToDouble(faceAttributes[ElementRetardance].Value) : 90
            };
        }

        public static void WriteElement(Face face, Element element)
        {
            face.SetAttribute(ElementType, element.Type ?? "");
            face.SetAttribute(ElementAngle, element.Angle, ValueTypeEnum.kDoubleType);
            face.SetAttribute(ElementRetardance, element.Retardance, ValueTypeEnum.kDoubleType);
        }

        /// <summary>Takes the element off the face (the face then has no polarizing effect).</summary>
        public static void RemoveElement(Face face)
        {
            if (!face.AttributeSets.NameIsUsed["FX64_Optic_Attributes"]) return;
            AttributeSet set = face.AttributeSets["FX64_Optic_Attributes"];
            foreach (string name in new[] { ElementType, ElementAngle, ElementRetardance })
                if (set.NameIsUsed[name]) set[name].Delete();
        }

        /// <summary>The axis at the angle (degrees) as a normalized 2d vector in the xy plane of the face or source of the occurrence.</summary>
        public static double[] Axis(ComponentOccurrence occurrence, double angle)
        {
            double radians = angle * Math.PI / 180;
            return new[] { Math.Cos(radians), Math.Sin(radians) };
        }
    }
}
