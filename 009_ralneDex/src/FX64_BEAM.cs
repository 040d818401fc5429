/*
 * Holds the settings and generated rays of one light beam, read either from attributes on a
 * light-source component in an Inventor assembly or set directly, and supplies the spectrum
 * arithmetic used while tracing. Sub-rays refer to spectra by integer ID, which the beam hands out
 * through GetNextSubRaySpectrumID and stores in SubRaySpectrums; ResetSubRaySpectrums clears them
 * so that IDs start again at 1. The static helpers build new spectra from an existing one by
 * scaling each value entry, whether by a coating's reflection or transmission percentage, by
 * absorption in glass over a distance, or by a plain factor. Spectra are flat arrays of pairs,
 * with the wavelength at an even index and its value at the next odd index, and only the values
 * are changed. The illuminance lookups read stored simulation step data for the active assembly
 * document rather than this instance's own fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Inventor;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace ralneDex
{
    /// <summary>
    /// Marked serializable, so every field, including the ray list and the spectrum dictionary, is
    /// part of the serialized state and anything stored in them must itself be serializable.
    /// </summary>
    [Serializable()]
    public class FX64_Beam
    {
        public enum RayDirectionEnum { NormalDirection, TargetDirection, VectorDirection, FanDirection, LensExtremes }
        public enum DensityEnum { Total, Area }
        public enum PointDistributionEnum { GridDistribution, RandomDistribution, GridRandomDistribution }
        public enum DeviationTypeEnum { SquareDeviation, RadialDeviation }
        public enum DebugRayEnum { Area, LineX, LineY, Edge, Point }

        private List<FX64_LightRay> _rays = new List<FX64_LightRay>();

        /// <summary>
        /// Starts at -1 so that the first call to GetNextRayId, which increments before returning,
        /// yields 0.
        /// </summary>
        private Int64 nextRayId = -1;
        /// <summary>
        /// Last sub-ray spectrum ID handed out; 0 means none has been issued yet, so the first ID
        /// is 1.
        /// </summary>
        private int nextSubRaySpectrumID = 0;
        private double _intensity = 100.0;
        private double _totalRays = 100000;
        private DensityEnum _densityType = DensityEnum.Total;
        private double _raysPerMM2 = 10;
        private int _raysPerTarget = 5;
        private RayDirectionEnum _rayDirection = RayDirectionEnum.NormalDirection;
        private double _radialDeviationAngle = 0.0;
        private double _deviationAngleX = 0.0;
        private double _deviationAngleY = 0.0;
        /// <summary>
        /// Three-component direction; the component constructor replaces it with the parsed
        /// attribute, whose default text is "1||0||0".
        /// </summary>
        private double[] _sunVector = new double[3];
        private DebugRayEnum _debugRayType = DebugRayEnum.Area;
        private DeviationTypeEnum _deviationType = DeviationTypeEnum.RadialDeviation;
        private bool _extremesAsWorkfeatures = false;
        private double _halfAngle = 0.0;
        private double _aperturePercent = 90.0;
        private OpticData.FX64_Spectrum _initialSpectrum = null;
        /// <summary>
        /// Spectra keyed by the IDs from GetNextSubRaySpectrumID; a sub-ray carries only its
        /// SubRaySpectrumID, which is resolved against a dictionary like this one.
        /// </summary>
        private ralneDex.Classes.Serialization.FX64_SerializableDictionary<int, OpticData.FX64_Spectrum> _subRaySpectrums = new ralneDex.Classes.Serialization.FX64_SerializableDictionary<int, OpticData.FX64_Spectrum>();
        private string _lightSourceGUID = "";

        public double[] SunVector
        {
            get { return _sunVector; }
            set { _sunVector = value; }
        }

        public ralneDex.Classes.Serialization.FX64_SerializableDictionary<int, OpticData.FX64_Spectrum> SubRaySpectrums
        {
            get { return _subRaySpectrums; }
            set { _subRaySpectrums = value; }
        }

        public DeviationTypeEnum DeviationType
        {
            get { return _deviationType; }
            set { _deviationType = value; }
        }

        public OpticData.FX64_Spectrum InitialSpectrum
        {
            get { return _initialSpectrum; }
            set { _initialSpectrum = value; }
        }

        public double Intensity
        {
            get { return _intensity; }
            set { _intensity = value; }
        }

        public DensityEnum DensityType
        {
            get { return _densityType; }
            set { _densityType = value; }
        }

        public double TotalRays
        {
            get { return _totalRays; }
            set { _totalRays = value; }
        }

        public double RaysPerMM2
        {
            get { return _raysPerMM2; }
            set { _raysPerMM2 = value; }
        }

        public RayDirectionEnum RayDirection
        {
            get { return _rayDirection; }
            set { _rayDirection = value; }
        }

        public bool RaysAsWorkfeatures
        {
            get { return _extremesAsWorkfeatures; }
            set { _extremesAsWorkfeatures = value; }
        }    

        public double DeviationAngleX
        {
            get { return _deviationAngleX; }
            set { _deviationAngleX = value; }
        }

        public double DeviationAngleY
        {
            get { return _deviationAngleY; }
            set { _deviationAngleY = value; }
        }

        public double HalfAngle
        {
            get { return _halfAngle; }
            set { _halfAngle = value; }
        }

        public double AperturePercent
        {
            get { return _aperturePercent; }
            set { _aperturePercent = value; }
        }

        /// <summary>
        /// The rays of this beam; CalculateIlluminance reaches the beam's LightSourceGUID through
        /// each ray's Parent.
        /// </summary>
        public List<FX64_LightRay> Rays
        {
            get { return _rays; }
            set { _rays = value; }
        }

        /// <summary>
        /// This GUID references the LightSource component on which this beam is based.
        /// </summary>
        public string LightSourceGUID
        {
            get { return _lightSourceGUID; }
            set { _lightSourceGUID = value; }
        }

        public DebugRayEnum DebugRayType
        {
            get { return _debugRayType; }
            set { _debugRayType = value; }
        }

        /// <summary>
        /// Takes the spectrum and light-source GUID from the caller, but the intensity from the
        /// application's general default setting; every other setting keeps its field initializer.
        /// </summary>
        public FX64_Beam(OpticData.FX64_Spectrum argInitialSpectrum, string argLightSourceGUID)
        {
            _initialSpectrum = argInitialSpectrum;
            _intensity = FX64_Utility.LambdaSpectApplication.GeneralSettings.DefaultIntensity;
            LightSourceGUID = argLightSourceGUID;
        }

        /// <summary>
        /// Reads each setting from an attribute on the light-source occurrence, each call given a
        /// default value. If any read throws, the exception text is shown in a message box and the
        /// constructor still returns: fields read before the failure keep their new values and the
        /// rest keep their initializers.
        /// </summary>
        public FX64_Beam(ComponentOccurrence LightsourceOccurrence)
        {
            try
            {
                _lightSourceGUID = LightsourceOccurrence.GetAttribute<string>("FX64_LightSource_GUID", "");
                _initialSpectrum = FX64_Utility.GetSpectrumByName(LightsourceOccurrence.GetAttribute<string>("FX64_LightSource_SpectrumName", ""));
                _intensity = LightsourceOccurrence.GetAttribute<double>("FX64_LightSource_Intensity", 100);
                // The density type is stored as a double and cast to the enum, so 0 gives Total
                // and 1 gives Area.
                _densityType = (DensityEnum)LightsourceOccurrence.GetAttribute<double>("FX64_LightSource_DensityType", 0);
                _raysPerMM2 = LightsourceOccurrence.GetAttribute<double>("FX64_LightSource_RaysPerMM2", 10);
                // The default passed here is 1, not the field initializer 100000.
                _totalRays = LightsourceOccurrence.GetAttribute<double>("FX64_LightSource_TotalRays", 1);
                // Stored as an int: 0 is SquareDeviation and 1 RadialDeviation, so the default 0
                // here differs from the field's RadialDeviation initializer.
                _deviationType = (DeviationTypeEnum)LightsourceOccurrence.GetAttribute<int>("FX64_LightSource_DeviationType", 0);
                _radialDeviationAngle = LightsourceOccurrence.GetAttribute<double>("FX64_LightSource_RadialDeviation", 0);
                // A source given only its radial deviation (as inserted) has it in both directions, as in the GPU export.
                _deviationAngleX = LightsourceOccurrence.GetAttribute<double>("FX64_LightSource_SquareDeviationX", _radialDeviationAngle);
                _deviationAngleY = LightsourceOccurrence.GetAttribute<double>("FX64_LightSource_SquareDeviationY", _radialDeviationAngle);
                // The vector is kept as one string attribute and split into doubles by
                // FX64_LightSourceCustom.DoubleArrayFromString.
                _sunVector = FX64_LightSourceCustom.DoubleArrayFromString(LightsourceOccurrence.GetAttribute<string>("FX64_LightSource_SunVector", "1||0||0"));
                _debugRayType = GetDebugMethod(LightsourceOccurrence.GetAttribute<int>("FX64_LightSource_DebugRaysType", 0));
                // Convert.ToBoolean accepts "true" or "false" in any letter case; other text
                // throws and ends up in the catch below.
                _extremesAsWorkfeatures = Convert.ToBoolean(LightsourceOccurrence.GetAttribute<string>("FX64_LightSource_ExtremesAsWorkfeatures", "false"));
                _halfAngle = LightsourceOccurrence.GetAttribute<double>("FX64_LightSource_HalfAngle", 0);
                _aperturePercent = LightsourceOccurrence.GetAttribute<double>("FX64_LightSource_AperturePercent", 90);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// Maps the stored integer onto DebugRayEnum in declaration order, 0 for Area through 4 for
        /// Point; any other value, such as -1 or 7, falls back to Area.
        /// </summary>
        private static DebugRayEnum GetDebugMethod(int attributeValue)
        {
            switch (attributeValue)
            {
                case 0:
                    return DebugRayEnum.Area;
                case 1:
                    return DebugRayEnum.LineX;
                case 2:
                    return DebugRayEnum.LineY;
                case 3:
                    return DebugRayEnum.Edge;
                case 4:
                    return DebugRayEnum.Point;
            }

            return DebugRayEnum.Area;
        }

        /// <summary>
        /// Leaves every field at its initializer, so the beam has no spectrum and an empty
        /// light-source GUID until they are set.
        /// </summary>
        public FX64_Beam()
        {
        }
        /// <summary>
        /// Returns a deep copy made by FX64_Utility.DeepClone; if copying throws, it returns this
        /// same instance, so a caller cannot count on the result being independent of the original.
        /// </summary>
        public FX64_Beam Clone()
        {
            try
            {
                return FX64_Utility.DeepClone(this);
            }
            catch (Exception)
            {
                return this;
            }
        }


        /// <summary>
        /// Scratch fields shared by all callers: each helper below assigns a new object to one of
        /// these before filling and returning it, so the returned object is new but the field is
        /// overwritten on every call.
        /// </summary>
        static OpticData.FX64_Spectrum myNewSpectrum = null;
        static OpticData.FX64_Coating myCoating = null;
        static StringBuilder sb = null;

        /// <summary>
        /// Uses the simulation step currently selected for the active document.
        /// </summary>
        public static double CalculateIlluminance(FX64_LightRay argRayToSearch, string argDetectorID)
        {
            return CalculateIlluminance(argRayToSearch, argDetectorID, FX64_Utility.LambdaSpectApplication.GetSelectedSimulationStepIndex(FX64_Utility.InvApp.ActiveDocument as AssemblyDocument));
        }
        /// <summary>
        /// Finds the first sub-ray of the ray that reached the given detector face, then reads the
        /// RelativePower of that sub-ray's spectrum from the stored step data, indexed by the
        /// active assembly document, the step and the parent beam's LightSourceGUID. Returns 0 when
        /// no sub-ray of the ray hit that detector.
        /// </summary>
        public static double CalculateIlluminance(FX64_LightRay argRayToSearch, string argDetectorID, int stepIndex)
        {
            FX64_SubRay theSubRay = argRayToSearch.SubRays.Where(sr => sr.DetectorFaceGUID == argDetectorID).FirstOrDefault();
            if (theSubRay != null)
            {
                return FX64_Utility.LambdaSpectApplication.SimulationStepData[FX64_Utility.InvApp.ActiveDocument as AssemblyDocument][stepIndex].RaytracingData[argRayToSearch.Parent.LightSourceGUID].SubRaySpectrums[theSubRay.SubRaySpectrumID].RelativePower;
            }
            else
                return 0;
        }

        /// <summary>
        /// The same lookup for a sub-ray the caller has already found, always in the currently
        /// selected step; a null sub-ray gives 0.
        /// </summary>
        public static double CalculateIlluminance(FX64_LightRay argRayToSearch, FX64_SubRay argDetectorSubRay)
        {
            int stepIndex = FX64_Utility.LambdaSpectApplication.GetSelectedSimulationStepIndex(FX64_Utility.InvApp.ActiveDocument as AssemblyDocument);

            if (argDetectorSubRay != null)
            {
                return FX64_Utility.LambdaSpectApplication.SimulationStepData[FX64_Utility.InvApp.ActiveDocument as AssemblyDocument][stepIndex].RaytracingData[argRayToSearch.Parent.LightSourceGUID].SubRaySpectrums[argDetectorSubRay.SubRaySpectrumID].RelativePower;
            }
            else
                return 0;
        }

        /// <summary>
        /// IDs rise by one per call on this instance: 0, 1, 2 and so on.
        /// </summary>
        public Int64 GetNextRayId()
        {
            nextRayId++;
            return nextRayId;
        }

        /// <summary>
        /// Skips any ID already used as a key: with the counter at 0 and keys 1 and 2 present, the
        /// loop tests 1 and 2 and returns 3. The ID is not stored here, so AddSubRaySpectrum is
        /// what actually occupies it.
        /// </summary>
        public int GetNextSubRaySpectrumID()
        {
            nextSubRaySpectrumID++;
            while (this.SubRaySpectrums.ContainsKey(nextSubRaySpectrumID))
            {
                nextSubRaySpectrumID++;
            }
            return nextSubRaySpectrumID;
        }

        public OpticData.FX64_Spectrum GetSubRaySpectrumByID(int ID)
        {
            return this.SubRaySpectrums[ID];
        }

        /// <summary>
        /// Reserves the next free ID and stores the spectrum object under it as given, so later
        /// changes to that object show through the ID.
        /// </summary>
        public int AddSubRaySpectrum(OpticData.FX64_Spectrum newSpectrum)
        {
            int newID = this.GetNextSubRaySpectrumID();
            this.SubRaySpectrums.Add(newID, newSpectrum);
            return newID;
        }

        /// <summary>
        /// Clears all spectra and rewinds the counter so the next ID issued is 1 again; IDs held by
        /// existing sub-rays no longer resolve to their old spectra afterwards.
        /// </summary>
        public void ResetSubRaySpectrums()
        {
            this.SubRaySpectrums.Clear();
            nextSubRaySpectrumID = 0;
        }

        /// <summary>
        /// Returns the first coating whose InternalName matches exactly, or null when none does;
        /// CalculateNewSpectrum uses that null to tell a library coating from a simple coating
        /// string.
        /// </summary>
        public static OpticData.FX64_Coating GetCoatingFromInternalName(string argInternalName)
        {
            return FX64_Utility.Coatings.Where(c => c.InternalName == argInternalName).FirstOrDefault();
        }

        /// <summary>
        /// Builds the spectrum a sub-ray carries after meeting a face, scaling each value and
        /// copying wavelengths unchanged. A coating other than "" or "-" is looked up in the
        /// coating library first and otherwise parsed as a simple "R: x T: y A: z" string, with
        /// bUseTransmissionSpectrum choosing transmission over reflection. With no coating, the
        /// value is scaled by dCoefficient alone when bFirstSubRay is true, and otherwise also by
        /// the fraction left after absorption in the material over argDistance.
        /// </summary>
        internal static OpticData.FX64_Spectrum CalculateNewSpectrum(OpticData.FX64_Spectrum argCurrentSpectrum, double argDistance, OpticData.Glass occMaterial, FX64_LightSimClass.FaceOpticAttributes faceAttributes, bool bUseTransmissionSpectrum, double dCoefficient, bool bFirstSubRay)
        {
            // Both scratch fields are reset so a coating found in an earlier call cannot carry
            // over into this one.
            myNewSpectrum = new OpticData.FX64_Spectrum(); myCoating = null;
            int i;
            if (faceAttributes.Coating != "" && faceAttributes.Coating != "-")
            {
                // Check, if complex coating is selected or simple plastic, metal etc

                myCoating = GetCoatingFromInternalName(faceAttributes.Coating);
                if (myCoating != null)
                {

                    // It is one of the substances with values stored in the file
                    myNewSpectrum.WaveArray = new double[argCurrentSpectrum.WaveArray.Length];
                    // Steps over wavelength/value pairs; the array must have even length, since an
                    // odd length makes i + 1 run past the end.
                    for (i = 0; i < argCurrentSpectrum.WaveArray.Length; i += 2)
                    {
                        // Following step multiplies the transmission or reflection coefficient with the intensity to simulate attenuation by absorption
                        myNewSpectrum.WaveArray[i] = argCurrentSpectrum.WaveArray[i];
                        // Coating values are percentages: a value of 50 at a wavelength where the
                        // coating transmits 80 becomes 50 * 80 / 100 = 40.
                        myNewSpectrum.WaveArray[i + 1] =
                            argCurrentSpectrum.WaveArray[i + 1]
                            * (bUseTransmissionSpectrum ?
                            myCoating.GetValueAtWavelength(argCurrentSpectrum.WaveArray[i], OpticData.FX64_Coating.QueryCoatingValueEnum.Transmission) / 100.0
                            : myCoating.GetValueAtWavelength(argCurrentSpectrum.WaveArray[i], OpticData.FX64_Coating.QueryCoatingValueEnum.Reflection) / 100.0);
                    }
                }
                else
                {
                    // it is a simple theoretic C4D coating
                    double[] simpleCoatingValues = DecodeSimpleCoating(faceAttributes.Coating);

                    // A simple coating gives one reflection and one transmission percentage for
                    // every wavelength: with "R: 10 T: 80 A: 10", a value of 50 becomes 40 when
                    // transmitted and 5 when reflected.
                    myNewSpectrum.WaveArray = new double[argCurrentSpectrum.WaveArray.Length];
                    for (i = 0; i < argCurrentSpectrum.WaveArray.Length; i += 2)
                    {
                        // Following step multiplies the transmission or reflection coefficient with the intensity to simulate attenuation by absorption
                        myNewSpectrum.WaveArray[i] = argCurrentSpectrum.WaveArray[i];
                        myNewSpectrum.WaveArray[i + 1] = argCurrentSpectrum.WaveArray[i + 1] * (bUseTransmissionSpectrum ? simpleCoatingValues[1] / 100.0 : simpleCoatingValues[0] / 100.0);
                    }
                }
            }
            else
            {
                // glass has no own value entries and is simulated by basic attenuation with reflections at ior

                if (bFirstSubRay)
                {
                    myNewSpectrum.WaveArray = new double[argCurrentSpectrum.WaveArray.Length];
                    for (i = 0; i < argCurrentSpectrum.WaveArray.Length; i += 2)
                    {
                        // Following step multiplies the transmission or reflection coefficient with the intensity to simulate attenuation by absorption
                        myNewSpectrum.WaveArray[i] = argCurrentSpectrum.WaveArray[i];
                        // With bFirstSubRay set, only dCoefficient applies and there is no
                        // absorption term.
                        myNewSpectrum.WaveArray[i + 1] = argCurrentSpectrum.WaveArray[i + 1] * dCoefficient;
                    }

                }
                else
                {
                    myNewSpectrum.WaveArray = new double[argCurrentSpectrum.WaveArray.Length];
                    for (i = 0; i < argCurrentSpectrum.WaveArray.Length; i += 2)
                    {
                        // Following step multiplies the transmission or reflection coefficient with the intensity to simulate attenuation by absorption
                        myNewSpectrum.WaveArray[i] = argCurrentSpectrum.WaveArray[i];
                        // The material's transmission coefficient at this wavelength, queried with
                        // the fixed arguments 10.0 and 0.0001, is turned into an absorption
                        // coefficient with 0.01, and the remaining-intensity factor for
                        // argDistance then multiplies the value along with dCoefficient.
                        myNewSpectrum.WaveArray[i + 1] = argCurrentSpectrum.WaveArray[i + 1] * (dCoefficient) * FX64_Utility.CalculateRemainingIntensity(FX64_Utility.GetAbsorptionCoefficient(0.01, occMaterial.GetTransmissionCoefficient((argCurrentSpectrum.WaveArray[i]), 10.0, 0.0001)), argDistance);
                    }
                }
            }

            // The override color settings carry over; LuminousEfficacy is not copied here, unlike
            // in MultiplySpectrumIntensity.
            myNewSpectrum.OverrideColor = argCurrentSpectrum.OverrideColor;
            myNewSpectrum.UseOverrideColor = argCurrentSpectrum.UseOverrideColor;

            return myNewSpectrum;
        }

        /// <summary>
        /// Parses the text written by EncodeSimpleCoating. Splitting "R: 10 T: 80 A: 10" on colons
        /// and spaces gives "R", "", "10", "T", "", "80", "A", "", "10", so the numbers sit at
        /// indexes 2, 5 and 8 and come back in R, T, A order as {10, 80, 10}.
        /// </summary>
        internal static double[] DecodeSimpleCoating(string argSimpleCoatingString)
        {
            try
            {
                string[] stringParts = argSimpleCoatingString.Split(new string[] { ":", " " }, StringSplitOptions.None);
                double[] doubleParts = new double[3];
                doubleParts[0] = System.Convert.ToDouble(stringParts[2]);
                doubleParts[1] = System.Convert.ToDouble(stringParts[5]);
                doubleParts[2] = System.Convert.ToDouble(stringParts[8]);
                return doubleParts;
            }
            catch
            {
                // Any failure, such as a string with too few parts, is logged and yields R 0, T
                // 100, A 0, so the face transmits all light and reflects none.
                FX64_Utility.Log("Exception in FX64_Beam > DecodeSimpleCoating");
                double[] doubleParts = new double[3];
                doubleParts[1] = 100.0;
                return doubleParts;
            }
        }

        /// <summary>
        /// Writes the three values in the layout DecodeSimpleCoating expects; ToString formats them
        /// in the current culture.
        /// </summary>
        internal static string EncodeSimpleCoating(double[] argSimpleCoatingValues)
        {
            sb = new StringBuilder();
            sb.Append("R: "); sb.Append(argSimpleCoatingValues[0].ToString());
            sb.Append(" T: "); sb.Append(argSimpleCoatingValues[1].ToString());
            sb.Append(" A: "); sb.Append(argSimpleCoatingValues[2].ToString());
            return sb.ToString();
        }

        /// <summary>
        /// The same layout for values already in text form, which are written exactly as given.
        /// </summary>
        internal static string EncodeSimpleCoating(string[] argSimpleCoatingValues)
        {
            sb = new StringBuilder();
            sb.Append("R: "); sb.Append(argSimpleCoatingValues[0]);
            sb.Append(" T: "); sb.Append(argSimpleCoatingValues[1]);
            sb.Append(" A: "); sb.Append(argSimpleCoatingValues[2]);
            return sb.ToString();
        }

        internal static OpticData.FX64_Spectrum MultiplySpectrum = null;
        /// <summary>
        /// Copies wavelengths and multiplies each value by intensityCoefficient, so 2 turns a value
        /// of 30 into 60; LuminousEfficacy and the override color carry over. The result is also
        /// left in the static MultiplySpectrum field.
        /// </summary>
        internal static OpticData.FX64_Spectrum MultiplySpectrumIntensity(OpticData.FX64_Spectrum originalSpectrum, double intensityCoefficient)
        {
            MultiplySpectrum = new OpticData.FX64_Spectrum();
            MultiplySpectrum.WaveArray = new double[originalSpectrum.WaveArray.Length];

            for (int i = 0; i < originalSpectrum.WaveArray.Length; i += 2)
            {
                MultiplySpectrum.WaveArray[i] = originalSpectrum.WaveArray[i];
                MultiplySpectrum.WaveArray[i + 1] = originalSpectrum.WaveArray[i + 1] * intensityCoefficient;
            }
            MultiplySpectrum.LuminousEfficacy = originalSpectrum.LuminousEfficacy;
            MultiplySpectrum.UseOverrideColor = originalSpectrum.UseOverrideColor;
            MultiplySpectrum.OverrideColor = originalSpectrum.OverrideColor;
            return MultiplySpectrum;
        }


        static OpticData.FX64_Spectrum oReturnSpectrum = null;
        /// <summary>
        /// Scales every value by k = argOverallIntensity / RelativePower of the base spectrum: with
        /// 50 requested and a RelativePower of 200, k is 0.25 and a value of 8 becomes 2. A
        /// RelativePower of 0 makes k infinite or NaN under double division.
        /// </summary>
        internal static OpticData.FX64_Spectrum AdjustSpectrumIntensities(double argOverallIntensity, OpticData.FX64_Spectrum argBaseSpectrum)
        {
            double k = argOverallIntensity / argBaseSpectrum.RelativePower;
            oReturnSpectrum = new OpticData.FX64_Spectrum();
            double[] xtempWavelengthArray = new double[argBaseSpectrum.WaveArray.Length];
            for (int i = 0; i < argBaseSpectrum.WaveArray.Length; i += 2)
            {
                xtempWavelengthArray[i] = argBaseSpectrum.WaveArray[i];
                xtempWavelengthArray[i + 1] = argBaseSpectrum.WaveArray[i + 1] * k;
            }
            oReturnSpectrum.WaveArray = xtempWavelengthArray;
            oReturnSpectrum.OverrideColor = argBaseSpectrum.OverrideColor;
            oReturnSpectrum.UseOverrideColor = argBaseSpectrum.UseOverrideColor;

            return oReturnSpectrum;
        }




        /// <summary>
        /// Multiplies each value by percentValue exactly as given, with no division by 100, so 0.5
        /// halves the spectrum; the override color carries over.
        /// </summary>
        internal static OpticData.FX64_Spectrum AdjustSpectrumIntensities(OpticData.FX64_Spectrum argBaseSpectrum, double percentValue)
        {
            oReturnSpectrum = new OpticData.FX64_Spectrum();
            double[] xtempWavelengthArray = new double[argBaseSpectrum.WaveArray.Length];
            for (int i = 0; i < argBaseSpectrum.WaveArray.Length; i += 2)
            {
                xtempWavelengthArray[i] = argBaseSpectrum.WaveArray[i];
                xtempWavelengthArray[i + 1] = argBaseSpectrum.WaveArray[i + 1] * percentValue;
            }
            oReturnSpectrum.WaveArray = xtempWavelengthArray;
            oReturnSpectrum.OverrideColor = argBaseSpectrum.OverrideColor;
            oReturnSpectrum.UseOverrideColor = argBaseSpectrum.UseOverrideColor;

            return oReturnSpectrum;
        }
    }


    /// <summary>
    /// Pairs an integer ID with a spectrum; the public fields and the parameterless constructor let
    /// it be created empty and filled one field at a time.
    /// </summary>
    [Serializable()]
    public class SpectrumAndId
    {
        public int id = 0;
        public OpticData.FX64_Spectrum spectrum = null;

        public SpectrumAndId() { }

        public SpectrumAndId(int id, OpticData.FX64_Spectrum spectrum)
        {
            this.id = id;
            this.spectrum = spectrum;
        }
    }
}
