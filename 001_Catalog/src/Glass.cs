/*
 * Holds the catalog data for one glass: scalar values, a name and remark text, and a set of
 * property groups, each an instance of its own nested class. Assigning Name re-derives the
 * chemical symbol and the glass type from the text, and assigning Remarks re-derives the type. The
 * name is scanned for family letter codes in a fixed order, while name prefixes and suffixes plus
 * phrases in the remarks pick the type and can switch on the precision-molding flag. Each group is
 * created with the glass and handed out by reference, so callers fill it in place. Beyond storage,
 * the refractive-index group reports the smallest positive and largest stored index, and the
 * transmission groups turn a transmission value into 1 minus it.
 */
using System;
using System.Collections.Generic;

namespace Catalog
{
    /// <summary>
    /// A mutable record with two derived fields, _chemicalSymbol and _type, which are kept in step
    /// only through the Name and Remarks setters. The public ChemicalSymbol and Type setters write
    /// those fields directly, and the written value lasts only until Name or Remarks is next
    /// assigned.
    /// </summary>
    public class Glass
    {
        #region "Class variables"
        /// <summary>
        /// Starts empty rather than null, so ToString and GetGlassInfo give text for a default
        /// glass. Assigning null through Name stores null here.
        /// </summary>
        private string _name = "";
        private double _nd = 0;
        private double _ne = 0;
        private double _vd = 0;
        private double _ve = 0;
        private string _colourCode = "";
        private double _stressOpticalCoefficient = 0;
        private int _bubbleClassB = 0;
        private double _density = 0;
        private double _k = 0;
        private string _glascode = "";
        /// <summary>
        /// Read by GetGlassType() for the lead and molding phrases, so the value held at the moment
        /// Name is assigned affects the derived type.
        /// </summary>
        private string _remarks = "";
        /// <summary>
        /// Unknown until a name is assigned, and it stays Unknown for an empty or blank name.
        /// Otherwise it is replaced by GetChemicalSymbol on each Name assignment.
        /// </summary>
        private ChemicalSymbolEnum _chemicalSymbol = ChemicalSymbolEnum.Unknown;
        /// <summary>
        /// The initial value matches what GetGlassType returns for an empty name or for a name with
        /// no recognised prefix or suffix, so a fresh glass and one re-derived from blank text
        /// agree.
        /// </summary>
        private GlassTypeEnum _type = GlassTypeEnum.NGlassOrPGlass;
        /// <summary>
        /// Changed only by the public setter or by GetGlassType. GetGlassType can set it to true
        /// but has no path that sets it back to false.
        /// </summary>
        private bool _suitableForPrecisionMolding = false;

        /// <summary>
        /// Every group below is created at construction, so a new Glass never returns a null group
        /// unless a caller assigns null through the matching setter.
        /// </summary>
        private Class_ConstantsOfDispersionFormula _constantsOfDispersionFormula = new Class_ConstantsOfDispersionFormula();
        private Class_ConstantsOfdndT _constantsOfdndT = new Class_ConstantsOfdndT();
        private Class_RelativeTemperatureCoefficientsOfRefractiveIndex_Minus40Minus20 _relativeTemperatureCoefficientsOfRefractiveIndex_Minus40Minus20 = new Class_RelativeTemperatureCoefficientsOfRefractiveIndex_Minus40Minus20();
        private Class_AbsoluteTemperatureCoefficientsOfRefractiveIndex_Minus40Minus20 _absoluteTemperatureCoefficientsOfRefractiveIndex_Minus40Minus20 = new Class_AbsoluteTemperatureCoefficientsOfRefractiveIndex_Minus40Minus20();
        private Class_RelativeTemperatureCoefficientsOfRefractiveIndex_Plus20Plus40 _relativeTemperatureCoefficientsOfRefractiveIndex_Plus20Plus40 = new Class_RelativeTemperatureCoefficientsOfRefractiveIndex_Plus20Plus40();
        private Class_AbsoluteTemperatureCoefficientsOfRefractiveIndex_Plus20Plus40 _absoluteTemperatureCoefficientsOfRefractiveIndex_Plus20Plus40 = new Class_AbsoluteTemperatureCoefficientsOfRefractiveIndex_Plus20Plus40();
        private Class_RelativeTemperatureCoefficientsOfRefractiveIndex_Plus60Plus80 _relativeTemperatureCoefficientsOfRefractiveIndex_Plus60Plus80 = new Class_RelativeTemperatureCoefficientsOfRefractiveIndex_Plus60Plus80();
        private Class_AbsoluteTemperatureCoefficientsOfRefractiveIndex_Plus60Plus80 _absoluteTemperatureCoefficientsOfRefractiveIndex_Plus60Plus80 = new Class_AbsoluteTemperatureCoefficientsOfRefractiveIndex_Plus60Plus80();
        private Class_InternalTransmission25 _internalTransmission25 = new Class_InternalTransmission25();
        private Class_InternalTransmission10 _internalTransmission10 = new Class_InternalTransmission10();
        private Class_ChemicalProperties _chemicalProperties = new Class_ChemicalProperties();
        private Class_ThermalProperties _thermalProperties = new Class_ThermalProperties();
        private Class_MechanicalProperties _mechanicalProperties = new Class_MechanicalProperties();
        private Class_RefractiveIndices _refractiveIndices = new Class_RefractiveIndices();
        private Class_RelativePartialDispersion _relativePartialDispersion = new Class_RelativePartialDispersion();
        #endregion

        /// <summary>
        /// The one property whose assignment re-runs both derivations. Every constructor that takes
        /// a name goes through it.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                // Stored before either derivation runs, because both helpers read the Name
                // property rather than the incoming value.
                _name = value;
                _chemicalSymbol = GetChemicalSymbol();
                // GetGlassType() also reads Remarks. When Name is set before Remarks, as in each
                // constructor, the type depends on the name alone until Remarks is assigned and
                // recomputes it.
                _type = GetGlassType();
            }
        }

        /// <summary>
        /// A plain stored value, separate from RefractiveIndices.nd. Setting one does not update
        /// the other, and the same holds for ne.
        /// </summary>
        public double nd
        {
            get { return _nd; }
            set { _nd = value; }
        }

        public double ne
        {
            get { return _ne; }
            set { _ne = value; }
        }

        public double vd
        {
            get { return _vd; }
            set { _vd = value; }
        }

        public double ve
        {
            get { return _ve; }
            set { _ve = value; }
        }

        public string ColourCode
        {
            get { return _colourCode; }
            set { _colourCode = value; }
        }

        public double StressOpticalCoefficient
        {
            get { return _stressOpticalCoefficient; }
            set { _stressOpticalCoefficient = value; }
        }

        public int BubbleClassB
        {
            get { return _bubbleClassB; }
            set { _bubbleClassB = value; }
        }

        public double Density
        {
            get { return _density; }
            set { _density = value; }
        }

        public double K
        {
            get { return _k; }
            set { _k = value; }
        }

        public string Glascode
        {
            get { return _glascode; }
            set { _glascode = value; }
        }

        /// <summary>
        /// Assigning remarks recomputes only the type, because the chemical symbol depends on the
        /// name alone.
        /// </summary>
        public string Remarks
        {
            get { return _remarks; }
            set
            {
                _remarks = value;
                // If Name is still empty at this point, GetGlassType ignores the remarks and
                // returns NGlassOrPGlass. The remarks then take effect when Name is assigned
                // later.
                _type = GetGlassType();
            }
        }

        /// <summary>
        /// Writing here bypasses derivation. The next assignment to Name overwrites the written
        /// value.
        /// </summary>
        public ChemicalSymbolEnum ChemicalSymbol
        {
            get { return _chemicalSymbol; }
            set { _chemicalSymbol = value; }
        }

        /// <summary>
        /// A written value survives only until Name or Remarks is next assigned, because both
        /// setters recompute it.
        /// </summary>
        public GlassTypeEnum Type
        {
            get { return _type; }
            set { _type = value; }
        }
        /// <summary>
        /// The setter can turn the flag on or off. A later Name or Remarks assignment turns it back
        /// on if the remarks contain the molding phrase, but never turns it off.
        /// </summary>
        public bool SuitableForPrecisionMolding
        {
            get { return _suitableForPrecisionMolding; }
            set { _suitableForPrecisionMolding = value; }
        }

        /// <summary>
        /// The getter returns the held instance itself, so callers set B1 and the other values on
        /// it in place. The setter swaps in a different instance, and the same pattern applies to
        /// every group property below.
        /// </summary>
        public Class_ConstantsOfDispersionFormula ConstantsOfDispersionFormula
        {
            get { return _constantsOfDispersionFormula; }
            set { _constantsOfDispersionFormula = value; }
        }

        public Class_ConstantsOfdndT ConstantsOfdndT
        {
            get { return _constantsOfdndT; }
            set { _constantsOfdndT = value; }
        }

        public Class_RelativeTemperatureCoefficientsOfRefractiveIndex_Minus40Minus20 RelativeTemperatureCoefficientsOfRefractiveIndex_Minus40Minus20
        {
            get { return _relativeTemperatureCoefficientsOfRefractiveIndex_Minus40Minus20; }
            set { _relativeTemperatureCoefficientsOfRefractiveIndex_Minus40Minus20 = value; }
        }

        public Class_AbsoluteTemperatureCoefficientsOfRefractiveIndex_Minus40Minus20 AbsoluteTemperatureCoefficientsOfRefractiveIndex_Minus40Minus20
        {
            get { return _absoluteTemperatureCoefficientsOfRefractiveIndex_Minus40Minus20; }
            set { _absoluteTemperatureCoefficientsOfRefractiveIndex_Minus40Minus20 = value; }
        }

        public Class_RelativeTemperatureCoefficientsOfRefractiveIndex_Plus20Plus40 RelativeTemperatureCoefficientsOfRefractiveIndex_Plus20Plus40
        {
            get { return _relativeTemperatureCoefficientsOfRefractiveIndex_Plus20Plus40; }
            set { _relativeTemperatureCoefficientsOfRefractiveIndex_Plus20Plus40 = value; }
        }

        public Class_AbsoluteTemperatureCoefficientsOfRefractiveIndex_Plus20Plus40 AbsoluteTemperatureCoefficientsOfRefractiveIndex_Plus20Plus40
        {
            get { return _absoluteTemperatureCoefficientsOfRefractiveIndex_Plus20Plus40; }
            set { _absoluteTemperatureCoefficientsOfRefractiveIndex_Plus20Plus40 = value; }
        }

        public Class_RelativeTemperatureCoefficientsOfRefractiveIndex_Plus60Plus80 RelativeTemperatureCoefficientsOfRefractiveIndex_Plus60Plus80
        {
            get { return _relativeTemperatureCoefficientsOfRefractiveIndex_Plus60Plus80; }
            set { _relativeTemperatureCoefficientsOfRefractiveIndex_Plus60Plus80 = value; }
        }

        public Class_AbsoluteTemperatureCoefficientsOfRefractiveIndex_Plus60Plus80 AbsoluteTemperatureCoefficientsOfRefractiveIndex_Plus60Plus80
        {
            get { return _absoluteTemperatureCoefficientsOfRefractiveIndex_Plus60Plus80; }
            set { _absoluteTemperatureCoefficientsOfRefractiveIndex_Plus60Plus80 = value; }
        }

        public Class_InternalTransmission25 InternalTransmission25
        {
            get { return _internalTransmission25; }
            set { _internalTransmission25 = value; }
        }

        public Class_InternalTransmission10 InternalTransmission10
        {
            get { return _internalTransmission10; }
            set { _internalTransmission10 = value; }
        }

        public Class_ChemicalProperties ChemicalProperties
        {
            get { return _chemicalProperties; }
            set { _chemicalProperties = value; }
        }

        public Class_ThermalProperties ThermalProperties
        {
            get { return _thermalProperties; }
            set { _thermalProperties = value; }
        }

        public Class_MechanicalProperties MechanicalProperties
        {
            get { return _mechanicalProperties; }
            set { _mechanicalProperties = value; }
        }

        public Class_RefractiveIndices RefractiveIndices
        {
            get { return _refractiveIndices; }
            set { _refractiveIndices = value; }
        }

        public Class_RelativePartialDispersion RelativePartialDispersion
        {
            get { return _relativePartialDispersion; }
            set { _relativePartialDispersion = value; }
        }

        #region "Constructors"
        /// <summary>
        /// Leaves every field at its initial value: empty strings, zeros, an Unknown symbol, the
        /// NGlassOrPGlass type and fresh groups that are all zero, apart from an abrasion hardness
        /// of -1.
        /// </summary>
        public Glass()
        {
        }

        /// <summary>
        /// The parameter shadows the property, hence this.Name. Going through the property rather
        /// than the field runs both derivations, with Remarks still empty.
        /// </summary>
        public Glass(string Name)
        {
            this.Name = Name;
        }

        /// <summary>
        /// Name goes first so derivation runs. nd and vd are plain stores that do not feed either
        /// derivation, so their order is free.
        /// </summary>
        public Glass(string Name, double nd, double vd)
        {
            this.Name = Name;
            this.nd = nd;
            this.vd = vd;
        }

        /// <summary>
        /// ne and ve are stored as given like nd and vd. Only the Name assignment triggers
        /// derivation.
        /// </summary>
        public Glass(string Name, double nd, double vd, double ne, double ve)
        {
            this.Name = Name;
            this.nd = nd;
            this.vd = vd;
            this.ne = ne;
            this.ve = ve;
        }

        /// <summary>
        /// ColourCode is stored as given, null included. No other field is derived from it.
        /// </summary>
        public Glass(string Name, double nd, double vd, double ne, double ve, string ColourCode)
        {
            this.Name = Name;
            this.nd = nd;
            this.vd = vd;
            this.ne = ne;
            this.ve = ve;
            this.ColourCode = ColourCode;
        }
        #endregion

        #region "Utilities"
        /// <summary>
        /// Classifies whatever Name currently holds. The Name setter calls this right after storing
        /// the new value.
        /// </summary>
        public ChemicalSymbolEnum GetChemicalSymbol()
        {
            return GetChemicalSymbol(Name);
        }

        /// <summary>
        /// Reads no instance state, so it can classify any string. Trimming and upper-casing make
        /// case and surrounding spaces irrelevant, so " n-sk2 " is tested as "N-SK2".
        /// </summary>
        public ChemicalSymbolEnum GetChemicalSymbol(string Name)
        {
            // A null name is treated like an empty one and yields Unknown.
            string workName = (Name != null) ? Name.Trim().ToUpper() : "";
            ChemicalSymbolEnum result = ChemicalSymbolEnum.Unknown;

            // A blank name, which trimming reduces to empty, skips every test and returns Unknown.
            if (!workName.Equals(""))
            {
                // Tests run in order and the first match wins, so longer codes come before the
                // shorter codes they contain. "LASF1" contains both LASF and SF and must stop at
                // LASF. The hyphen after a prefix matters too: "P-SK1" has no "PSK" substring,
                // passes every test before SK and lands there.
                if (workName.Contains("LASF")) result = ChemicalSymbolEnum.LASF;
                else if (workName.Contains("BASF")) result = ChemicalSymbolEnum.BASF;
                else if (workName.Contains("BALF")) result = ChemicalSymbolEnum.BALF;
                else if (workName.Contains("KZFS"))
                {
                    // Names containing KZFS are split by their exact ending: KZFS4 gives BAF,
                    // KZFS2 gives BALF, and any other ending gives BASF. So "KZFS11" and even
                    // "KZFS4X", which does not end in KZFS4, both give BASF.
                    if (workName.EndsWith("KZFS4")) result = ChemicalSymbolEnum.BAF;
                    else if (workName.EndsWith("KZFS2")) result = ChemicalSymbolEnum.BALF;
                    else result = ChemicalSymbolEnum.BASF;
                }
                else if (workName.Contains("LAF")) result = ChemicalSymbolEnum.LAF;
                else if (workName.Contains("LAK")) result = ChemicalSymbolEnum.LAK;
                else if (workName.Contains("BAF")) result = ChemicalSymbolEnum.BAF;
                else if (workName.Contains("BAK")) result = ChemicalSymbolEnum.BAK;
                else if (workName.Contains("SSK")) result = ChemicalSymbolEnum.SSK;
                else if (workName.Contains("PSK")) result = ChemicalSymbolEnum.PSK;
                else if (workName.Contains("LLF")) result = ChemicalSymbolEnum.LLF;
                else if (workName.Contains("SF")) result = ChemicalSymbolEnum.SF;
                else if (workName.Contains("SK")) result = ChemicalSymbolEnum.SK;
                else if (workName.Contains("PK")) result = ChemicalSymbolEnum.PK;
                else if (workName.Contains("BK")) result = ChemicalSymbolEnum.BK;
                else if (workName.Contains("KF")) result = ChemicalSymbolEnum.KF;
                else if (workName.Contains("LF")) result = ChemicalSymbolEnum.LF;
                else if (workName.Contains("FK") || workName.Contains("LITHO")) result = ChemicalSymbolEnum.FK;
                else if (workName.Contains("K")) result = ChemicalSymbolEnum.K;
                else if (workName.Contains("F")) result = ChemicalSymbolEnum.F;
            }

            // Unknown survives only for an empty name or one with none of the listed letters,
            // since the final single-letter tests for K and F catch most others. "N-K5" passes
            // every earlier test and stops at K, and "N-F2" stops at F. Any name containing LITHO
            // maps to FK.
            return result;
        }

        /// <summary>
        /// Reads both Name and Remarks, and both setters call it. Like the overload it calls, it
        /// may set SuitableForPrecisionMolding on this instance.
        /// </summary>
        public GlassTypeEnum GetGlassType()
        {
            return GetGlassType(Name, Remarks);
        }

        /// <summary>
        /// Passes empty remarks, so it can only return NGlassOrPGlass or CaF2OrQuartzGlass and
        /// never touches the precision-molding flag.
        /// </summary>
        public GlassTypeEnum GetGlassType(string Name)
        {
            return GetGlassType(Name, "");
        }

        /// <summary>
        /// Takes explicit strings but still writes SuitableForPrecisionMolding on the instance it
        /// is called on. Classifying another glass's text through this object can therefore switch
        /// this glass's flag on.
        /// </summary>
        public GlassTypeEnum GetGlassType(string Name, string Remarks)
        {
            // The name is trimmed but not upper-cased, so the prefix and suffix tests below must
            // match in case. "n-bk1" misses the N- prefix, and "X-CaF2" misses the -CAF2 suffix.
            string workName = (Name != null) ? Name.Trim() : "";
            // The remarks are upper-cased at each test below, so the phrases match in any case.
            string workRemarks = (Remarks != null) ? Remarks.Trim() : "";

            GlassTypeEnum result = GlassTypeEnum.Unknown;


            // The remark tests sit inside this check along with the name tests. With an empty name
            // the remarks are ignored entirely, including the molding phrase.
            if (!workName.Equals(""))
            {
                // The N-/P- prefix is checked first and wins over the suffix test, so "N-X-Q" is
                // NGlassOrPGlass. A name with neither prefix nor suffix stays Unknown for now.
                if (workName.StartsWith("N-") || workName.StartsWith("P-")) result = GlassTypeEnum.NGlassOrPGlass;
                else if (workName.EndsWith("-CAF2") || workName.EndsWith("-Q")) result = GlassTypeEnum.CaF2OrQuartzGlass;

                // Runs after the name tests and depends on their result. An N-/P- name becomes
                // NGlassOrLeadContainingGlass, and any other name becomes LeadContainingGlass. For
                // example, "SF1" with remarks "lead containing glass" is Unknown after the name
                // tests and then LeadContainingGlass.
                if (workRemarks.ToUpper().Contains("LEAD CONTAINING GLASS"))
                {
                    if (result == GlassTypeEnum.NGlassOrPGlass) result = GlassTypeEnum.NGlassOrLeadContainingGlass;
                    else result = GlassTypeEnum.LeadContainingGlass;
                }
                // Independent of the type result. It only ever sets the flag to true, so once
                // matching remarks have been seen with a non-empty name, the flag stays on even if
                // Remarks later changes.
                if (workRemarks.ToUpper().Contains("SUITABLE FOR PRECISION MOLDING"))
                {
                    SuitableForPrecisionMolding = true;
                }
            }


            // Nothing leaves this method as Unknown. An empty name, or one without a recognised
            // prefix, suffix or lead phrase, is reported as NGlassOrPGlass, the same as the
            // field's initial value.
            if (result == GlassTypeEnum.Unknown) result = GlassTypeEnum.NGlassOrPGlass;

            return result;
        }

        /// <summary>
        /// The numbers go through double.ToString() with the current culture, so the decimal
        /// separator follows the machine settings. A glass named "A" with nd 1.5 and vd 60 gives "A
        /// nd = 1.5 vd = 60" under a culture that uses a point, and unset values print as 0.
        /// </summary>
        public string GetGlassInfo()
        {
            return Name + " nd = " + nd.ToString() + " vd = " + vd.ToString();
        }
        #endregion

        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
        }

        public void OnDeserialization(object s)
        {
        }

        /// <summary>
        /// Returns the name alone, which is "" for a default glass. If Name was assigned null, this
        /// returns null.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        #region "Subclasses"
        /// <summary>
        /// Holds six coefficients, all 0 until set. The class computes nothing from them, only
        /// storing and returning them.
        /// </summary>
        public class Class_ConstantsOfDispersionFormula
        {
            #region "Class variables"
            private double _b1 = 0;
            private double _b2 = 0;
            private double _b3 = 0;
            private double _c1 = 0;
            private double _c2 = 0;
            private double _c3 = 0;
            #endregion

            #region "Properties"
            public double B1
            {
                get { return _b1; }
                set { _b1 = value; }
            }

            public double B2
            {
                get { return _b2; }
                set { _b2 = value; }
            }

            public double B3
            {
                get { return _b3; }
                set { _b3 = value; }
            }

            public double C1
            {
                get { return _c1; }
                set { _c1 = value; }
            }

            public double C2
            {
                get { return _c2; }
                set { _c2 = value; }
            }

            public double C3
            {
                get { return _c3; }
                set { _c3 = value; }
            }
            #endregion

            public Class_ConstantsOfDispersionFormula()
            {
            }

            /// <summary>
            /// Arguments come as the three B values and then the three C values, not as interleaved
            /// B/C pairs. All are doubles, so a misordered call still compiles.
            /// </summary>
            public Class_ConstantsOfDispersionFormula(double B1, double B2, double B3, double C1, double C2, double C3)
            {
                this.B1 = B1;
                this.B2 = B2;
                this.B3 = B3;
                this.C1 = C1;
                this.C2 = C2;
                this.C3 = C3;
            }

            public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            {
            }

            public void OnDeserialization(object s)
            {
            }
        }

        /// <summary>
        /// Holds five coefficients and a lambda value, all 0 until set. Nothing here derives one
        /// value from another.
        /// </summary>
        public class Class_ConstantsOfdndT
        {
            #region "Class variables"
            private double _d0 = 0;
            private double _d1 = 0;
            private double _d2 = 0;
            private double _e0 = 0;
            private double _e1 = 0;
            private double _lambda = 0;
            #endregion

            #region "Properties"
            public double D0
            {
                get { return _d0; }
                set { _d0 = value; }
            }

            public double D1
            {
                get { return _d1; }
                set { _d1 = value; }
            }

            public double D2
            {
                get { return _d2; }
                set { _d2 = value; }
            }

            public double E0
            {
                get { return _e0; }
                set { _e0 = value; }
            }

            public double E1
            {
                get { return _e1; }
                set { _e1 = value; }
            }

            public double lambda
            {
                get { return _lambda; }
                set { _lambda = value; }
            }
            #endregion

            public Class_ConstantsOfdndT()
            {
            }

            /// <summary>
            /// The order is D0, D1, D2, E0, E1, lambda. All are doubles, so swapped arguments
            /// compile without complaint.
            /// </summary>
            public Class_ConstantsOfdndT(double D0, double D1, double D2, double E0, double E1, double lambda)
            {
                this.D0 = D0;
                this.D1 = D1;
                this.D2 = D2;
                this.E0 = E0;
                this.E1 = E1;
                this.lambda = lambda;
            }

            public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            {
            }

            public void OnDeserialization(object s)
            {
            }
        }

        /// <summary>
        /// The six temperature-coefficient classes from here on share the same three fields and
        /// constructor shape but are separate types. An instance of one cannot be assigned to a
        /// property typed as another, even though the contents line up.
        /// </summary>
        public class Class_RelativeTemperatureCoefficientsOfRefractiveIndex_Minus40Minus20
        {
            #region "Class variables"
            private double _nm1060 = 0;
            private double _eLine = 0;
            private double _gLine = 0;
            #endregion

            #region "Properties"
            public double nm1060
            {
                get { return _nm1060; }
                set { _nm1060 = value; }
            }

            public double eLine
            {
                get { return _eLine; }
                set { _eLine = value; }
            }

            public double gLine
            {
                get { return _gLine; }
                set { _gLine = value; }
            }
            #endregion

            public Class_RelativeTemperatureCoefficientsOfRefractiveIndex_Minus40Minus20()
            {
            }

            /// <summary>
            /// Arguments are taken in the order nm1060, eLine, gLine. This order is the same in all
            /// six coefficient classes.
            /// </summary>
            public Class_RelativeTemperatureCoefficientsOfRefractiveIndex_Minus40Minus20(double nm1060, double eLine, double gLine)
            {
                this.nm1060 = nm1060;
                this.eLine = eLine;
                this.gLine = gLine;
            }

            public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            {
            }

            public void OnDeserialization(object s)
            {
            }
        }

        /// <summary>
        /// Same layout as the relative class for this range. Glass holds one relative and one
        /// absolute instance per range, each filled independently.
        /// </summary>
        public class Class_AbsoluteTemperatureCoefficientsOfRefractiveIndex_Minus40Minus20
        {
            #region "Class variables"
            private double _nm1060 = 0;
            private double _eLine = 0;
            private double _gLine = 0;
            #endregion

            #region "Properties"
            public double nm1060
            {
                get { return _nm1060; }
                set { _nm1060 = value; }
            }

            public double eLine
            {
                get { return _eLine; }
                set { _eLine = value; }
            }

            public double gLine
            {
                get { return _gLine; }
                set { _gLine = value; }
            }
            #endregion

            public Class_AbsoluteTemperatureCoefficientsOfRefractiveIndex_Minus40Minus20()
            {
            }

            public Class_AbsoluteTemperatureCoefficientsOfRefractiveIndex_Minus40Minus20(double nm1060, double eLine, double gLine)
            {
                this.nm1060 = nm1060;
                this.eLine = eLine;
                this.gLine = gLine;
            }

            public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            {
            }

            public void OnDeserialization(object s)
            {
            }
        }

        /// <summary>
        /// The relative counterpart for this range. It has no link to the Minus40Minus20 instances,
        /// so each range is filled on its own.
        /// </summary>
        public class Class_RelativeTemperatureCoefficientsOfRefractiveIndex_Plus20Plus40
        {
            #region "Class variables"
            private double _nm1060 = 0;
            private double _eLine = 0;
            private double _gLine = 0;
            #endregion

            #region "Properties"
            public double nm1060
            {
                get { return _nm1060; }
                set { _nm1060 = value; }
            }

            public double eLine
            {
                get { return _eLine; }
                set { _eLine = value; }
            }

            public double gLine
            {
                get { return _gLine; }
                set { _gLine = value; }
            }
            #endregion

            public Class_RelativeTemperatureCoefficientsOfRefractiveIndex_Plus20Plus40()
            {
            }

            public Class_RelativeTemperatureCoefficientsOfRefractiveIndex_Plus20Plus40(double nm1060, double eLine, double gLine)
            {
                this.nm1060 = nm1060;
                this.eLine = eLine;
                this.gLine = gLine;
            }

            public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            {
            }

            public void OnDeserialization(object s)
            {
            }
        }

        /// <summary>
        /// Absolute counterpart of the class above. Its fields are plain stores, all 0 until set.
        /// </summary>
        public class Class_AbsoluteTemperatureCoefficientsOfRefractiveIndex_Plus20Plus40
        {
            #region "Class variables"
            private double _nm1060 = 0;
            private double _eLine = 0;
            private double _gLine = 0;
            #endregion

            #region "Properties"
            public double nm1060
            {
                get { return _nm1060; }
                set { _nm1060 = value; }
            }

            public double eLine
            {
                get { return _eLine; }
                set { _eLine = value; }
            }

            public double gLine
            {
                get { return _gLine; }
                set { _gLine = value; }
            }
            #endregion

            public Class_AbsoluteTemperatureCoefficientsOfRefractiveIndex_Plus20Plus40()
            {
            }

            public Class_AbsoluteTemperatureCoefficientsOfRefractiveIndex_Plus20Plus40(double nm1060, double eLine, double gLine)
            {
                this.nm1060 = nm1060;
                this.eLine = eLine;
                this.gLine = gLine;
            }

            public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            {
            }

            public void OnDeserialization(object s)
            {
            }
        }

        /// <summary>
        /// The relative class for the last range. Its structure matches the other five exactly.
        /// </summary>
        public class Class_RelativeTemperatureCoefficientsOfRefractiveIndex_Plus60Plus80
        {
            #region "Class variables"
            private double _nm1060 = 0;
            private double _eLine = 0;
            private double _gLine = 0;
            #endregion

            #region "Properties"
            public double nm1060
            {
                get { return _nm1060; }
                set { _nm1060 = value; }
            }

            public double eLine
            {
                get { return _eLine; }
                set { _eLine = value; }
            }

            public double gLine
            {
                get { return _gLine; }
                set { _gLine = value; }
            }
            #endregion

            public Class_RelativeTemperatureCoefficientsOfRefractiveIndex_Plus60Plus80()
            {
            }

            public Class_RelativeTemperatureCoefficientsOfRefractiveIndex_Plus60Plus80(double nm1060, double eLine, double gLine)
            {
                this.nm1060 = nm1060;
                this.eLine = eLine;
                this.gLine = gLine;
            }

            public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            {
            }

            public void OnDeserialization(object s)
            {
            }
        }

        /// <summary>
        /// Absolute class for the last range. As with the others, its constructor takes nm1060,
        /// eLine, gLine in that order.
        /// </summary>
        public class Class_AbsoluteTemperatureCoefficientsOfRefractiveIndex_Plus60Plus80
        {
            #region "Class variables"
            private double _nm1060 = 0;
            private double _eLine = 0;
            private double _gLine = 0;
            #endregion

            #region "Properties"
            public double nm1060
            {
                get { return _nm1060; }
                set { _nm1060 = value; }
            }

            public double eLine
            {
                get { return _eLine; }
                set { _eLine = value; }
            }

            public double gLine
            {
                get { return _gLine; }
                set { _gLine = value; }
            }
            #endregion

            public Class_AbsoluteTemperatureCoefficientsOfRefractiveIndex_Plus60Plus80()
            {
            }

            public Class_AbsoluteTemperatureCoefficientsOfRefractiveIndex_Plus60Plus80(double nm1060, double eLine, double gLine)
            {
                this.nm1060 = nm1060;
                this.eLine = eLine;
                this.gLine = gLine;
            }

            public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            {
            }

            public void OnDeserialization(object s)
            {
            }
        }

        /// <summary>
        /// Thirty stored values, one per numeric suffix from 2500 down to 250. All start at 0, and
        /// the class does not tell an unset value from a stored 0. There is no constructor taking
        /// values, so callers fill it through the properties.
        /// </summary>
        public class Class_InternalTransmission25
        {
            #region "Class variables"
            private double _tAUI25_2500 = 0;
            private double _tAUI25_2325 = 0;
            private double _tAUI25_1970 = 0;
            private double _tAUI25_1530 = 0;
            private double _tAUI25_1060 = 0;
            private double _tAUI25_700 = 0;
            private double _tAUI25_660 = 0;
            private double _tAUI25_620 = 0;
            private double _tAUI25_580 = 0;
            private double _tAUI25_546 = 0;
            private double _tAUI25_500 = 0;
            private double _tAUI25_460 = 0;
            private double _tAUI25_436 = 0;
            private double _tAUI25_420 = 0;
            private double _tAUI25_405 = 0;
            private double _tAUI25_400 = 0;
            private double _tAUI25_390 = 0;
            private double _tAUI25_380 = 0;
            private double _tAUI25_370 = 0;
            private double _tAUI25_365 = 0;
            private double _tAUI25_350 = 0;
            private double _tAUI25_334 = 0;
            private double _tAUI25_320 = 0;
            private double _tAUI25_310 = 0;
            private double _tAUI25_300 = 0;
            private double _tAUI25_290 = 0;
            private double _tAUI25_280 = 0;
            private double _tAUI25_270 = 0;
            private double _tAUI25_260 = 0;
            private double _tAUI25_250 = 0;

            #endregion

            #region "Properties"
            public double TAUI25_2500
            {
                get { return _tAUI25_2500; }
                set { _tAUI25_2500 = value; }
            }

            public double TAUI25_2325
            {
                get { return _tAUI25_2325; }
                set { _tAUI25_2325 = value; }
            }

            public double TAUI25_1970
            {
                get { return _tAUI25_1970; }
                set { _tAUI25_1970 = value; }
            }

            public double TAUI25_1530
            {
                get { return _tAUI25_1530; }
                set { _tAUI25_1530 = value; }
            }

            public double TAUI25_1060
            {
                get { return _tAUI25_1060; }
                set { _tAUI25_1060 = value; }
            }

            public double TAUI25_700
            {
                get { return _tAUI25_700; }
                set { _tAUI25_700 = value; }
            }

            public double TAUI25_660
            {
                get { return _tAUI25_660; }
                set { _tAUI25_660 = value; }
            }

            public double TAUI25_620
            {
                get { return _tAUI25_620; }
                set { _tAUI25_620 = value; }
            }

            public double TAUI25_580
            {
                get { return _tAUI25_580; }
                set { _tAUI25_580 = value; }
            }

            public double TAUI25_546
            {
                get { return _tAUI25_546; }
                set { _tAUI25_546 = value; }
            }

            public double TAUI25_500
            {
                get { return _tAUI25_500; }
                set { _tAUI25_500 = value; }
            }

            public double TAUI25_460
            {
                get { return _tAUI25_460; }
                set { _tAUI25_460 = value; }
            }

            public double TAUI25_436
            {
                get { return _tAUI25_436; }
                set { _tAUI25_436 = value; }
            }

            public double TAUI25_420
            {
                get { return _tAUI25_420; }
                set { _tAUI25_420 = value; }
            }

            public double TAUI25_405
            {
                get { return _tAUI25_405; }
                set { _tAUI25_405 = value; }
            }

            public double TAUI25_400
            {
                get { return _tAUI25_400; }
                set { _tAUI25_400 = value; }
            }

            public double TAUI25_390
            {
                get { return _tAUI25_390; }
                set { _tAUI25_390 = value; }
            }

            public double TAUI25_380
            {
                get { return _tAUI25_380; }
                set { _tAUI25_380 = value; }
            }

            public double TAUI25_370
            {
                get { return _tAUI25_370; }
                set { _tAUI25_370 = value; }
            }

            public double TAUI25_365
            {
                get { return _tAUI25_365; }
                set { _tAUI25_365 = value; }
            }

            public double TAUI25_350
            {
                get { return _tAUI25_350; }
                set { _tAUI25_350 = value; }
            }

            public double TAUI25_334
            {
                get { return _tAUI25_334; }
                set { _tAUI25_334 = value; }
            }

            public double TAUI25_320
            {
                get { return _tAUI25_320; }
                set { _tAUI25_320 = value; }
            }

            public double TAUI25_310
            {
                get { return _tAUI25_310; }
                set { _tAUI25_310 = value; }
            }

            public double TAUI25_300
            {
                get { return _tAUI25_300; }
                set { _tAUI25_300 = value; }
            }

            public double TAUI25_290
            {
                get { return _tAUI25_290; }
                set { _tAUI25_290 = value; }
            }

            public double TAUI25_280
            {
                get { return _tAUI25_280; }
                set { _tAUI25_280 = value; }
            }

            public double TAUI25_270
            {
                get { return _tAUI25_270; }
                set { _tAUI25_270 = value; }
            }

            public double TAUI25_260
            {
                get { return _tAUI25_260; }
                set { _tAUI25_260 = value; }
            }

            public double TAUI25_250
            {
                get { return _tAUI25_250; }
                set { _tAUI25_250 = value; }
            }
            #endregion

            public Class_InternalTransmission25()
            {
            }

            /// <summary>
            /// Uses only its argument, not the instance's fields, so any transmission value can be
            /// passed, including one read from the other transmission class. The result is 1 minus
            /// the input: 0.98 gives 0.02 and 1 gives 0. A percentage such as 98 would give -97, so
            /// pass fractions.
            /// </summary>
            public double GetAbsorption(double InternalTransmission)
            {
                return (1 - InternalTransmission);
            }

            public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            {
            }

            public void OnDeserialization(object s)
            {
            }
        }

        /// <summary>
        /// Same thirty suffixes as the class above, kept in separate fields. Setting a value here
        /// leaves the matching one there unchanged.
        /// </summary>
        public class Class_InternalTransmission10
        {
            #region "Class variables"
            private double _tAUI10_2500 = 0;
            private double _tAUI10_2325 = 0;
            private double _tAUI10_1970 = 0;
            private double _tAUI10_1530 = 0;
            private double _tAUI10_1060 = 0;
            private double _tAUI10_700 = 0;
            private double _tAUI10_660 = 0;
            private double _tAUI10_620 = 0;
            private double _tAUI10_580 = 0;
            private double _tAUI10_546 = 0;
            private double _tAUI10_500 = 0;
            private double _tAUI10_460 = 0;
            private double _tAUI10_436 = 0;
            private double _tAUI10_420 = 0;
            private double _tAUI10_405 = 0;
            private double _tAUI10_400 = 0;
            private double _tAUI10_390 = 0;
            private double _tAUI10_380 = 0;
            private double _tAUI10_370 = 0;
            private double _tAUI10_365 = 0;
            private double _tAUI10_350 = 0;
            private double _tAUI10_334 = 0;
            private double _tAUI10_320 = 0;
            private double _tAUI10_310 = 0;
            private double _tAUI10_300 = 0;
            private double _tAUI10_290 = 0;
            private double _tAUI10_280 = 0;
            private double _tAUI10_270 = 0;
            private double _tAUI10_260 = 0;
            private double _tAUI10_250 = 0;
            #endregion

            #region "Properties"
            public double TAUI10_2500
            {
                get { return _tAUI10_2500; }
                set { _tAUI10_2500 = value; }
            }

            public double TAUI10_2325
            {
                get { return _tAUI10_2325; }
                set { _tAUI10_2325 = value; }
            }

            public double TAUI10_1970
            {
                get { return _tAUI10_1970; }
                set { _tAUI10_1970 = value; }
            }

            public double TAUI10_1530
            {
                get { return _tAUI10_1530; }
                set { _tAUI10_1530 = value; }
            }

            public double TAUI10_1060
            {
                get { return _tAUI10_1060; }
                set { _tAUI10_1060 = value; }
            }

            public double TAUI10_700
            {
                get { return _tAUI10_700; }
                set { _tAUI10_700 = value; }
            }

            public double TAUI10_660
            {
                get { return _tAUI10_660; }
                set { _tAUI10_660 = value; }
            }

            public double TAUI10_620
            {
                get { return _tAUI10_620; }
                set { _tAUI10_620 = value; }
            }

            public double TAUI10_580
            {
                get { return _tAUI10_580; }
                set { _tAUI10_580 = value; }
            }

            public double TAUI10_546
            {
                get { return _tAUI10_546; }
                set { _tAUI10_546 = value; }
            }

            public double TAUI10_500
            {
                get { return _tAUI10_500; }
                set { _tAUI10_500 = value; }
            }

            public double TAUI10_460
            {
                get { return _tAUI10_460; }
                set { _tAUI10_460 = value; }
            }

            public double TAUI10_436
            {
                get { return _tAUI10_436; }
                set { _tAUI10_436 = value; }
            }

            public double TAUI10_420
            {
                get { return _tAUI10_420; }
                set { _tAUI10_420 = value; }
            }

            public double TAUI10_405
            {
                get { return _tAUI10_405; }
                set { _tAUI10_405 = value; }
            }

            public double TAUI10_400
            {
                get { return _tAUI10_400; }
                set { _tAUI10_400 = value; }
            }

            public double TAUI10_390
            {
                get { return _tAUI10_390; }
                set { _tAUI10_390 = value; }
            }

            public double TAUI10_380
            {
                get { return _tAUI10_380; }
                set { _tAUI10_380 = value; }
            }

            public double TAUI10_370
            {
                get { return _tAUI10_370; }
                set { _tAUI10_370 = value; }
            }

            public double TAUI10_365
            {
                get { return _tAUI10_365; }
                set { _tAUI10_365 = value; }
            }

            public double TAUI10_350
            {
                get { return _tAUI10_350; }
                set { _tAUI10_350 = value; }
            }

            public double TAUI10_334
            {
                get { return _tAUI10_334; }
                set { _tAUI10_334 = value; }
            }

            public double TAUI10_320
            {
                get { return _tAUI10_320; }
                set { _tAUI10_320 = value; }
            }

            public double TAUI10_310
            {
                get { return _tAUI10_310; }
                set { _tAUI10_310 = value; }
            }

            public double TAUI10_300
            {
                get { return _tAUI10_300; }
                set { _tAUI10_300 = value; }
            }

            public double TAUI10_290
            {
                get { return _tAUI10_290; }
                set { _tAUI10_290 = value; }
            }

            public double TAUI10_280
            {
                get { return _tAUI10_280; }
                set { _tAUI10_280 = value; }
            }

            public double TAUI10_270
            {
                get { return _tAUI10_270; }
                set { _tAUI10_270 = value; }
            }

            public double TAUI10_260
            {
                get { return _tAUI10_260; }
                set { _tAUI10_260 = value; }
            }

            public double TAUI10_250
            {
                get { return _tAUI10_250; }
                set { _tAUI10_250 = value; }
            }
            #endregion

            public Class_InternalTransmission10()
            {
            }

            /// <summary>
            /// The same arithmetic as the other class, and it likewise ignores instance state: 0.9
            /// gives 0.1.
            /// </summary>
            public double GetAbsorption(double InternalTransmission)
            {
                return (1 - InternalTransmission);
            }

            public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            {
            }

            public void OnDeserialization(object s)
            {
            }
        }

        /// <summary>
        /// Five values, all 0 until set. The class only stores them and derives nothing.
        /// </summary>
        public class Class_ChemicalProperties
        {
            #region "Class variables"
            private double _cR = 0;
            private double _fR = 0;
            private double _sR = 0;
            private double _aR = 0;
            private double _pR = 0;
            #endregion

            #region "Properties"
            public double CR
            {
                get { return _cR; }
                set { _cR = value; }
            }

            public double FR
            {
                get { return _fR; }
                set { _fR = value; }
            }

            public double SR
            {
                get { return _sR; }
                set { _sR = value; }
            }

            public double AR
            {
                get { return _aR; }
                set { _aR = value; }
            }

            public double PR
            {
                get { return _pR; }
                set { _pR = value; }
            }
            #endregion

            public Class_ChemicalProperties()
            {
            }

            /// <summary>
            /// Arguments are taken in the order CR, FR, SR, AR, PR. All are doubles, so an argument
            /// in the wrong position is not caught.
            /// </summary>
            public Class_ChemicalProperties(double CR, double FR, double SR, double AR, double PR)
            {
                this.CR = CR;
                this.FR = FR;
                this.SR = SR;
                this.AR = AR;
                this.PR = PR;
            }

            public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            {
            }

            public void OnDeserialization(object s)
            {
            }
        }

        /// <summary>
        /// Groups three whole-number fields with four doubles. Only storage happens here.
        /// </summary>
        public class Class_ThermalProperties
        {
            #region "Class variables"
            /// <summary>
            /// These three are ints. A fractional value must be converted by the caller before
            /// assignment, and the conversion decides any rounding.
            /// </summary>
            private int _tg = 0;
            private int _t13 = 0;
            private int _t7_6 = 0;
            private double _heatCapacity = 0;
            private double _heatConductivity = 0;
            private double _alpha30_70 = 0;
            private double _alpha20_300 = 0;
            #endregion

            #region "Properties"
            public int Tg
            {
                get { return _tg; }
                set { _tg = value; }
            }

            public int T13
            {
                get { return _t13; }
                set { _t13 = value; }
            }

            public int T7_6
            {
                get { return _t7_6; }
                set { _t7_6 = value; }
            }

            public double HeatCapacity
            {
                get { return _heatCapacity; }
                set { _heatCapacity = value; }
            }

            public double HeatConductivity
            {
                get { return _heatConductivity; }
                set { _heatConductivity = value; }
            }

            public double Alpha30_70
            {
                get { return _alpha30_70; }
                set { _alpha30_70 = value; }
            }

            public double Alpha20_300
            {
                get { return _alpha20_300; }
                set { _alpha20_300 = value; }
            }
            #endregion

            public Class_ThermalProperties()
            {
            }

            /// <summary>
            /// The three int arguments come first, followed by HeatCapacity, HeatConductivity,
            /// Alpha30_70 and Alpha20_300 in that order.
            /// </summary>
            public Class_ThermalProperties(int Tg, int T13, int T7_6, double HeatCapacity, double HeatConductivity, double Alpha30_70, double Alpha20_300)
            {
                this.Tg = Tg;
                this.T13 = T13;
                this.T7_6 = T7_6;
                this.HeatCapacity = HeatCapacity;
                this.HeatConductivity = HeatConductivity;
                this.Alpha30_70 = Alpha30_70;
                this.Alpha20_300 = Alpha20_300;
            }

            public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            {
            }

            public void OnDeserialization(object s)
            {
            }
        }

        /// <summary>
        /// Mixes int and double fields. Abrasion hardness has its own starting value.
        /// </summary>
        public class Class_MechanicalProperties
        {
            #region "Class variables"
            /// <summary>
            /// An int, so only whole values can be stored.
            /// </summary>
            private int _youngsModulus = 0;
            private double _poissonRatio = 0;
            private double _knoppHardness = 0;
            /// <summary>
            /// Starts at -1 rather than the 0 the other fields use, and the parameterless
            /// constructor leaves it there.
            /// </summary>
            private int _abrasionHardness = -1;
            #endregion

            #region "Properties"
            public int YoungsModulus
            {
                get { return _youngsModulus; }
                set { _youngsModulus = value; }
            }

            public double PoissonRatio
            {
                get { return _poissonRatio; }
                set { _poissonRatio = value; }
            }

            public double KnoppHardness
            {
                get { return _knoppHardness; }
                set { _knoppHardness = value; }
            }

            public int AbrasionHardness
            {
                get { return _abrasionHardness; }
                set { _abrasionHardness = value; }
            }
            #endregion

            public Class_MechanicalProperties()
            {
            }

            /// <summary>
            /// This constructor always sets AbrasionHardness from its argument, replacing the -1
            /// start value.
            /// </summary>
            public Class_MechanicalProperties(int YoungsModulus, double PoissonRatio, double KnoppHardness, int AbrasionHardness)
            {
                this.YoungsModulus = YoungsModulus;
                this.PoissonRatio = PoissonRatio;
                this.KnoppHardness = KnoppHardness;
                this.AbrasionHardness = AbrasionHardness;
            }

            public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            {
            }

            public void OnDeserialization(object s)
            {
            }
        }

        /// <summary>
        /// Twenty-three stored indices, each tagged below with its wavelength. GetRange is the only
        /// member that reads them all, and it works on the values alone without tracking which
        /// wavelength gave the minimum or maximum.
        /// </summary>
        public class Class_RefractiveIndices
        {
            #region "Class variables"
            private double _n2325_4 = 0;
            private double _n1970_1 = 0;
            private double _n1529_6 = 0;
            private double _n1060_0 = 0;
            private double _nt = 0;
            private double _ns = 0;
            private double _nr = 0;
            private double _nC = 0;
            private double _nC_ = 0;
            private double _n632_8 = 0;
            private double _nD = 0;
            /// <summary>
            /// Independent of Glass.nd and Glass.ne. Setting either pair leaves the other pair as
            /// it was.
            /// </summary>
            private double _nd = 0;
            private double _ne = 0;
            private double _nF = 0;
            private double _nF_ = 0;
            private double _ng = 0;
            private double _nh = 0;
            private double _ni = 0;
            private double _n334_1 = 0;
            private double _n312_6 = 0;
            private double _n296_7 = 0;
            private double _n280_4 = 0;
            private double _n248_3 = 0;
            #endregion

            /// <summary>
            /// Wavelength =  2325.4 nm
            /// </summary>
            public double n2325_4
            {
                get { return _n2325_4; }
                set { _n2325_4 = value; }
            }

            /// <summary>
            /// Wavelength =  1970.1 nm
            /// </summary>
            public double n1970_1
            {
                get { return _n1970_1; }
                set { _n1970_1 = value; }
            }

            /// <summary>
            /// Wavelength =  1529.6 nm
            /// </summary>
            public double n1529_6
            {
                get { return _n1529_6; }
                set { _n1529_6 = value; }
            }

            /// <summary>
            /// Wavelength =  1060.0 nm
            /// </summary>
            public double n1060_0
            {
                get { return _n1060_0; }
                set { _n1060_0 = value; }
            }

            /// <summary>
            /// Wavelength =  1014.0 nm
            /// </summary>
            public double nt
            {
                get { return _nt; }
                set { _nt = value; }
            }

            /// <summary>
            /// Wavelength =   852.1 nm
            /// </summary>
            public double ns
            {
                get { return _ns; }
                set { _ns = value; }
            }

            /// <summary>
            /// Wavelength =   706.5 nm
            /// </summary>
            public double nr
            {
                get { return _nr; }
                set { _nr = value; }
            }

            /// <summary>
            /// Wavelength =   656.3 nm (C line)
            /// </summary>
            public double nC
            {
                get { return _nC; }
                set { _nC = value; }
            }

            /// <summary>
            /// Wavelength =   643.8 nm (C' line)
            /// </summary>
            public double nC_
            {
                get { return _nC_; }
                set { _nC_ = value; }
            }

            /// <summary>
            /// Wavelength =   632.8 nm
            /// </summary>
            public double n632_8
            {
                get { return _n632_8; }
                set { _n632_8 = value; }
            }

            /// <summary>
            /// Wavelength =   588.0 nm (D line)
            /// </summary>
            public double nD
            {
                get { return _nD; }
                set { _nD = value; }
            }

            /// <summary>
            /// Wavelength =   587.56 nm  (d line)
            /// </summary>
            public double nd
            {
                get { return _nd; }
                set { _nd = value; }
            }

            /// <summary>
            /// Wavelength =   546.07 nm (e line)
            /// </summary>
            public double ne
            {
                get { return _ne; }
                set { _ne = value; }
            }

            /// <summary>
            /// Wavelength =   486.1 nm (F line)
            /// </summary>
            public double nF
            {
                get { return _nF; }
                set { _nF = value; }
            }

            /// <summary>
            /// Wavelength =   479.9 nm (F' line)
            /// </summary>
            public double nF_
            {
                get { return _nF_; }
                set { _nF_ = value; }
            }

            /// <summary>
            /// Wavelength =   435.8 nm (g line)
            /// </summary>
            public double ng
            {
                get { return _ng; }
                set { _ng = value; }
            }

            /// <summary>
            /// Wavelength =   404.7 nm (h line)
            /// </summary>
            public double nh
            {
                get { return _nh; }
                set { _nh = value; }
            }

            /// <summary>
            /// Wavelength =   365.0 nm (i line)
            /// </summary>
            public double ni
            {
                get { return _ni; }
                set { _ni = value; }
            }

            /// <summary>
            /// Wavelength =   334.1 nm
            /// </summary>
            public double n334_1
            {
                get { return _n334_1; }
                set { _n334_1 = value; }
            }

            /// <summary>
            /// Wavelength =   312.6 nm
            /// </summary>
            public double n312_6
            {
                get { return _n312_6; }
                set { _n312_6 = value; }
            }

            /// <summary>
            /// Wavelength =   296.7 nm
            /// </summary>
            public double n296_7
            {
                get { return _n296_7; }
                set { _n296_7 = value; }
            }

            /// <summary>
            /// Wavelength =   280.4 nm
            /// </summary>
            public double n280_4
            {
                get { return _n280_4; }
                set { _n280_4 = value; }
            }

            /// <summary>
            /// Wavelength =   248.3 nm
            /// </summary>
            public double n248_3
            {
                get { return _n248_3; }
                set { _n248_3 = value; }
            }

            public Class_RefractiveIndices()
            {
            }

            /// <summary>
            /// Rebuilds and sorts the full list on each call. When both ends are needed, one
            /// GetRange call does that work once instead of twice.
            /// </summary>
            public double GetMin()
            {
                double Min, Max;
                GetRange(out Min, out Max);

                return Min;
            }

            /// <summary>
            /// Returns the largest stored value, which is 0 when every index is still unset.
            /// </summary>
            public double GetMax()
            {
                double Min, Max;
                GetRange(out Min, out Max);

                return Max;
            }

            /// <summary>
            /// Finds the smallest positive and the largest stored index. Zeros count as unset for
            /// the minimum but still take part in the maximum.
            /// </summary>
            public void GetRange(out double Min, out double Max)
            {
                // The list is rebuilt from the 23 properties on every call, so it always reflects
                // the current values and is never cached.
                List<double> list = new List<double>();

                list.Add(n2325_4);
                list.Add(n1970_1);
                list.Add(n1529_6);
                list.Add(n1060_0);
                list.Add(nt);
                list.Add(ns);
                list.Add(nr);
                list.Add(nC);
                list.Add(nC_);
                list.Add(n632_8);
                list.Add(nD);
                list.Add(nd);
                list.Add(ne);
                list.Add(nF);
                list.Add(nF_);
                list.Add(ng);
                list.Add(nh);
                list.Add(ni);
                list.Add(n334_1);
                list.Add(n312_6);
                list.Add(n296_7);
                list.Add(n280_4);
                list.Add(n248_3);

                // An ascending sort puts unset zeros at the front, so the minimum is the first
                // positive entry past them and the maximum sits at the end. A NaN, which double
                // comparison orders below every number, also lands at the front and is skipped.
                list.Sort();

                if (list.Count > 0)
                {
                    // Preset so that Min stays 0 when no entry is positive.
                    Min = 0;
                    foreach (double d in list)
                    {
                        // Zeros and negative values are skipped. With only nd = 1.5 and ne = 1.51
                        // set, the sorted list is 21 zeros followed by 1.5 and 1.51, so Min is 1.5
                        // and Max is 1.51.
                        if (d > 0)
                        {
                            Min = d;
                            break;
                        }
                    }

                    // Taken without any positive test. If every entry were negative, Min would
                    // stay 0 and Max would lie below it.
                    Max = list[list.Count - 1];
                }
                else
                {
                    Min = 0;
                    Max = 0;
                }
            }
            public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            {
            }

            public void OnDeserialization(object s)
            {
            }
        }

        /// <summary>
        /// Two plain values, both 0 until set. The class does not compute them from
        /// RefractiveIndices.
        /// </summary>
        public class Class_RelativePartialDispersion
        {
            #region "Class variables"
            private double _pCs = 0;
            private double _pgF = 0;
            #endregion

            #region "Properties"
            public double PCs
            {
                get { return _pCs; }
                set { _pCs = value; }
            }

            public double PgF
            {
                get { return _pgF; }
                set { _pgF = value; }
            }
            #endregion

            public Class_RelativePartialDispersion()
            {
            }

            /// <summary>
            /// The order is PCs and then PgF. Both are doubles, so swapping them still compiles.
            /// </summary>
            public Class_RelativePartialDispersion(double PCs, double PgF)
            {
                this.PCs = PCs;
                this.PgF = PgF;
            }

            public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            {
            }

            public void OnDeserialization(object s)
            {
            }
        }
        #endregion
    }
}
