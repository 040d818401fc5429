/*
 * Holds the settings of one light source's beam and the rays traced from it, together with a table
 * of sub-ray spectra keyed by integer ID that sub-rays point to through their SubRaySpectrumID. A
 * beam is built either from a spectrum and a light source GUID, or from an Inventor
 * ComponentOccurrence whose attributes supply every setting, with a fallback for each missing
 * attribute. Static helpers produce the spectrum a sub-ray carries after a face: a database
 * coating, a simple "R: T: A:" coating string, a plain coefficient, or material absorption over a
 * distance. Other static helpers rescale a spectrum. Every spectrum helper walks WaveArray as
 * interleaved pairs, with the wavelength at the even index and its value at the following odd
 * index. Illuminance lookups go through the application's simulation step data for the active
 * assembly document, not through the beam they are called on.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Runtime.Serialization;

using Inventor;

using OpticData;

using ralneDex.Classes.Serialization;
using System.Text;

namespace ralneDex;

/// <summary>
/// Besides the source settings, a beam owns two counters that hand out ray IDs and sub-ray spectrum
/// IDs; only GetNextRayId and GetNextSubRaySpectrumID advance them.
/// </summary>
[Serializable()]
public class TORDARIX_Beam
{
    private double[] _sunVector = new double[3];
    private List<TORDARIX_LightRay> _rays = new List<TORDARIX_LightRay>();

    public double[] SunVector
    {
        get => _sunVector;
        set => _sunVector = value;
    }

    public List<TORDARIX_LightRay> Rays
    {
        get => _rays;
        set => _rays = value;
    }

    /// <summary>
    /// Starts at -1 so that the first GetNextRayId call returns 0.
    /// </summary>
    private long nextRayId = -1;

    /// <summary>
    /// Starts at 0, and GetNextSubRaySpectrumID increments before returning, so the first ID handed
    /// out is 1.
    /// </summary>
    private int nextSubRaySpectrumID;
    private TORDARIX_SerializableDictionary<int, TORDARIX_Spectrum> _subRaySpectrums = new TORDARIX_SerializableDictionary<int, TORDARIX_Spectrum>();

    public TORDARIX_SerializableDictionary<int, TORDARIX_Spectrum> SubRaySpectrums
    {
        get => _subRaySpectrums;
        set => _subRaySpectrums = value;
    }

    public enum PointDistributionEnum
    {
        GridDistribution = 0,
        RandomDistribution = 1,
        GridRandomDistribution = 2
    }
    public enum DensityEnum
    {
        Total = 0,
        Area = 1
    }

    private DensityEnum _densityType;

    public enum RayDirectionEnum
    {
        NormalDirection = 0,
        TargetDirection = 1,
        VectorDirection = 2,
        FanDirection = 3,
        LensExtremes = 4
    }

    private RayDirectionEnum _rayDirection;

    public enum DeviationTypeEnum
    {
        SquareDeviation = 0,
        RadialDeviation = 1,
    }

    /// <summary>
    /// The field default is RadialDeviation, but the occurrence constructor falls back to attribute
    /// value 0, which is SquareDeviation, so the two construction paths start with different
    /// deviation types.
    /// </summary>
    private DeviationTypeEnum _deviationType = DeviationTypeEnum.RadialDeviation;
    private double _radialDeviationAngle = 0.0;
    private double _deviationAngleX = 0.0;
    private double _deviationAngleY = 0.0;

    public enum DebugRayEnum
    {
        Area = 0,
        LineX = 1,
        LineY = 2,
        Edge = 3,
        Point = 4
    }
    private DebugRayEnum _debugRayType = DebugRayEnum.Area;

    private bool _extremesAsWorkfeatures = false;
    private double _halfAngle = 0.0;

    private TORDARIX_Spectrum _initialSpectrum;

    private double _intensity = 100d;

    /// <summary>
    /// The occurrence constructor falls back to 1 rather than this 100000 when the attribute is
    /// missing.
    /// </summary>
    private double _totalRays = 100000;
    private double _raysPerMM2 = 10;
    private int _raysPerTarget = 5;
    private double _aperturePercent = 90;

    private string _lightSourceGUID = "";

    public  TORDARIX_Spectrum InitialSpectrum
    {
        get => _initialSpectrum;
        set => _initialSpectrum = value;
    }

    public  double Intensity
    {
        get => _intensity;
        set => _intensity = value;
    }

    public DensityEnum DensityType
    {
        get => _densityType;
        set => _densityType = value;
    }

    public double TotalRays { 
        get => _totalRays;
        set => _totalRays = value;
    }

    public double RaysPerMM2
    {
        get => _raysPerMM2;
        set => _raysPerMM2 = value;
    }

    public RayDirectionEnum RayDirection
    {
        get => _rayDirection;
        set => _rayDirection = value;
    }


    public DeviationTypeEnum DeviationType
    {
        get => _deviationType;
        set => _deviationType = value;
    }

    /// <summary>
    /// Backed by the field that the occurrence constructor fills from the "ExtremesAsWorkfeatures"
    /// attribute.
    /// </summary>
    public bool RaysAsWorkfeatures
    {
        get => _extremesAsWorkfeatures;
        set => _extremesAsWorkfeatures = value;
    }

    public double DeviationAngleX
    {
        get => _deviationAngleX;
        set => _deviationAngleX = value;
    }

    public double DeviationAngleY
    {
        get => _deviationAngleY;
        set => _deviationAngleY = value;
    }

    public double HalfAngle
    {
        get => _halfAngle;
        set => _halfAngle = value;
    }

    public double AperturePercent
    {
        get => _aperturePercent;
        set => _aperturePercent = value;
    }

    public string LightSourceGUID
    {
        get => _lightSourceGUID;
        set => _lightSourceGUID = value;
    }

    public DebugRayEnum DebugRayType
    {
        get => _debugRayType;
        set => _debugRayType = value;
    }

    /// <summary>
    /// Intensity comes from the application's general settings rather than from the spectrum; every
    /// other setting keeps its field initializer.
    /// </summary>
    public TORDARIX_Beam(TORDARIX_Spectrum argInitialSpectrum, string argLightSourceGUID)
    {
        _initialSpectrum = argInitialSpectrum;
        _intensity = TORDARIX_Utility.LambdaSpectApplication.GeneralSettings.DefaultIntensity;
        LightSourceGUID = argLightSourceGUID;
    }

    /// <summary>
    /// Reads each setting from an attribute on the occurrence, with a fallback value when the
    /// attribute is absent. If any read throws, the exception is logged and shown in a message box
    /// and is not rethrown. Fields assigned before the failing read keep their values, and the
    /// later fields keep their initializers.
    /// </summary>
    public TORDARIX_Beam(ComponentOccurrence LightsourceOccurrence)
    {
        try
        {
            _lightSourceGUID = LightsourceOccurrence.GetAttribute<string>("TORDARIX_LightSource_GUID", "");
            _initialSpectrum = TORDARIX_Utility.GetSpectrumByName(LightsourceOccurrence.GetAttribute<string>("TORDARIX_LightSource_SpectrumName", ""));

            _intensity = LightsourceOccurrence.GetAttribute<double>("TORDARIX_LightSource_Intensity", 100);
            // Density type is stored as a double and cast, so 1.0 becomes Area. The deviation type
            // below is read as an int. Neither cast checks the range, so an unknown number becomes
            // an unnamed enum value.
            _densityType = (DensityEnum)LightsourceOccurrence.GetAttribute<double>("TORDARIX_LightSource_DensityType", 0);
            _raysPerMM2 = LightsourceOccurrence.GetAttribute<double>("TORDARIX_LightSource_RaysPerMM2", 10);
            _totalRays = LightsourceOccurrence.GetAttribute<double>("TORDARIX_LightSource_TotalRays", 1);
            _deviationType = (DeviationTypeEnum)LightsourceOccurrence.GetAttribute<int>("TORDARIX_LightSource_DeviationType", 0);
            _radialDeviationAngle = LightsourceOccurrence.GetAttribute<double>("TORDARIX_LightSource_RadialDeviation", 0);
            _deviationAngleX = LightsourceOccurrence.GetAttribute<double>("TORDARIX_LightSource_SquareDeviationX", 0);
            _deviationAngleY = LightsourceOccurrence.GetAttribute<double>("TORDARIX_LightSource_SquareDeviationY", 0);

            _sunVector = TORDARIX_LightSourceCustom.DoubleArrayFromString(LightsourceOccurrence.GetAttribute<string>("TORDARIX_LightSource_SunVector", "1||0||0"));
            // Unlike the casts above, this goes through GetDebugMethod, so any unknown number
            // falls back to Area.
            _debugRayType = GetDebugMethod(LightsourceOccurrence.GetAttribute<int>("TORDARIX_LightSource_DebugRaysType", 0));
            // Convert.ToBoolean accepts "true" or "false" in any letter case. Any other text
            // throws a FormatException into the catch below, which leaves _halfAngle and
            // _aperturePercent at their defaults.
            _extremesAsWorkfeatures = Convert.ToBoolean(LightsourceOccurrence.GetAttribute<string>("TORDARIX_LightSource_ExtremesAsWorkfeatures", "false"));
            _halfAngle = LightsourceOccurrence.GetAttribute<double>("TORDARIX_LightSource_HalfAngle", 0);
            _aperturePercent = LightsourceOccurrence.GetAttribute<double>("TORDARIX_LightSource_AperturePercent", 90);
        }
        catch (Exception ex)
        {
            TORDARIX_Utility.LogException(ex);
            System.Windows.Forms.MessageBox.Show(ex.ToString());
        }
    }

    /// <summary>
    /// Maps 0 through 4 to their debug ray types; any other value, for example 7, maps to Area.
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
            default:
                return DebugRayEnum.Area;
        }
    }

    public TORDARIX_Beam() { }

    /// <summary>
    /// If DeepClone returns null or throws, this instance itself is returned, so a change to the
    /// "clone" would then also change the original.
    /// </summary>
    public TORDARIX_Beam Clone()
    {
        try
        {
            return TORDARIX_Utility.DeepClone(this) ?? this;
        }
        catch (Exception ex)
        {
            TORDARIX_Utility.LogException(ex);
            return this;
        }
    }


    /// <summary>
    /// Uses the simulation step currently selected for the active document.
    /// </summary>
    public static double CalculateIlluminance(TORDARIX_LightRay argRayToSearch, string argDetectorID)
    {
        return CalculateIlluminance(argRayToSearch,
                                    argDetectorID,
                                    TORDARIX_Utility.LambdaSpectApplication.GetSelectedSimulationStepIndex(TORDARIX_Utility.InvApp.ActiveDocument as AssemblyDocument));
    }

    /// <summary>
    /// Takes the first sub-ray that hit the given detector face. It then reads that sub-ray's
    /// spectrum from the step data stored under the ray's light source GUID, not from the ray's own
    /// beam object, and returns its RelativePower. It returns 0 when no sub-ray reached the
    /// detector.
    /// </summary>
    public static double CalculateIlluminance(TORDARIX_LightRay argRayToSearch, string argDetectorID, int stepIndex)
    {
        var insubray = argRayToSearch.SubRays.FirstOrDefault(sr => sr.DetectorFaceGUID == argDetectorID);

        if (insubray is not null)
        {
            return TORDARIX_Utility.LambdaSpectApplication.SimulationStepData[TORDARIX_Utility.InvApp.ActiveDocument as AssemblyDocument][stepIndex].RaytracingData[argRayToSearch.Parent.LightSourceGUID].SubRaySpectrums[insubray.SubRaySpectrumID].RelativePower;
        }
        else
        {
            return 0d;
        }
    }

    /// <summary>
    /// The caller supplies the detector sub-ray directly; null gives 0. The sub-ray is not checked
    /// against argRayToSearch's own sub-rays.
    /// </summary>
    public static double CalculateIlluminance(TORDARIX_LightRay argRayToSearch, TORDARIX_SubRay argDetectorSubRay)
    {
        int currentStepIndex = TORDARIX_Utility.LambdaSpectApplication.GetSelectedSimulationStepIndex(TORDARIX_Utility.InvApp.ActiveDocument as AssemblyDocument);

        if (argDetectorSubRay is not null)
        {
            return TORDARIX_Utility.LambdaSpectApplication.SimulationStepData[TORDARIX_Utility.InvApp.ActiveDocument as AssemblyDocument][currentStepIndex].RaytracingData[argRayToSearch.Parent.LightSourceGUID].SubRaySpectrums[argDetectorSubRay.SubRaySpectrumID].RelativePower;
        }
        else
        {
            return 0d;
        }
    }
    public long GetNextRayId()
    {
        nextRayId += 1;
        return nextRayId;
    }

    /// <summary>
    /// Skips IDs that are already in use. For example, with keys {1, 2, 3} and the counter at 0, it
    /// tries 1, 2 and 3 and returns 4. It does not reserve the ID; AddSubRaySpectrum performs the
    /// add.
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

    public TORDARIX_Spectrum GetSubRaySpectrumByID(int ID)
    {
        return this.SubRaySpectrums[ID];
    }

    public int AddSubRaySpectrum(TORDARIX_Spectrum newSpectrum)
    {
        var newSRSID = GetNextSubRaySpectrumID();
        this.SubRaySpectrums.Add(newSRSID, newSpectrum);
        return newSRSID;
    }

    /// <summary>
    /// Clearing the table together with resetting the counter makes the next ID 1 again; resetting
    /// only one of them would leave IDs out of step with the table.
    /// </summary>
    public void ResetSubRaySpectrums()
    {
        this.SubRaySpectrums.Clear();
        this.nextSubRaySpectrumID = 0;
    }

    /// <summary>
    /// Returns the first coating whose InternalName matches, or null, which CalculateNewSpectrum
    /// treats as a simple coating string.
    /// </summary>
    public static TORDARIX_Coating GetCoatingFromInternalName(string argInternalName)
    {
        return TORDARIX_Utility.Coatings.Where(c => c.InternalName == argInternalName).FirstOrDefault();
    }

    #region Spectrum

    /// <summary>
    /// Shared static holders that CalculateNewSpectrum overwrites on each call; each call stores a
    /// new spectrum object in them before returning it.
    /// </summary>
    private static TORDARIX_Spectrum myNewSpectrum;
    private static TORDARIX_Coating myCoating;
    /// <summary>
    /// Picks one of four branches. A coating other than "" or "-" that is found in the database
    /// scales each value by its transmission or reflection percentage at that wavelength; a value
    /// of 2.0 at 80 % transmission becomes 1.6. A coating that is not found is decoded as a simple
    /// coating. With no coating, the first sub-ray is scaled by dCoefficient alone, and later
    /// sub-rays are also reduced by material absorption over argDistance. The coating branches
    /// ignore dCoefficient, argDistance and occMaterial.
    /// </summary>
    internal static TORDARIX_Spectrum CalculateNewSpectrum(TORDARIX_Spectrum argCurrentSpectrum,
                                                        double argDistance,
                                                        Glass occMaterial,
                                                        TORDARIX_LightSimClass.FaceOpticAttributes faceAttributes, bool bUseTransmissionSpectrum, double dCoefficient, bool bFirstSubRay)
    {
        myNewSpectrum = new TORDARIX_Spectrum();
        myCoating = null;


        //prüfe ob eine beschichtung vorliegt. Dann such aus der Datenbank die aktuelle Beschichtung
        //berechne die Beschichtung auf das aktuelle Spektrum
        if (faceAttributes.Coating != "" && faceAttributes.Coating != "-")
        {
            myCoating = TORDARIX_Beam.GetCoatingFromInternalName(faceAttributes.Coating);

            if (myCoating != null) //eine Datenbankbeschichtung wurde gefunden
            {
                myNewSpectrum.WaveArray = new double[argCurrentSpectrum.WaveArray.Length];

                for (var i = 0; i < argCurrentSpectrum.WaveArray.Length; i += 2)
                {
                    myNewSpectrum.WaveArray[i] = argCurrentSpectrum.WaveArray[i];
                    myNewSpectrum.WaveArray[i + 1] = argCurrentSpectrum.WaveArray[i + 1] *
                                                        (bUseTransmissionSpectrum ? myCoating.GetValueAtWavelength(argCurrentSpectrum.WaveArray[i], TORDARIX_Coating.QueryCoatingValueEnum.Transmission) / 100d :
                                                        myCoating.GetValueAtWavelength(argCurrentSpectrum.WaveArray[i], TORDARIX_Coating.QueryCoatingValueEnum.Reflection) / 100d);
                }

            }
            else // die geparste  Beschichtung wurde als einziges angegeben
            {
                // The decoded array is [R, T, A], so index 1 is used for transmission and index 0
                // for reflection. A string that fails to decode yields T = 100, which leaves the
                // spectrum unchanged.
                var simpleCoating = DecodeSimpleCoating(faceAttributes.Coating);

                myNewSpectrum.WaveArray = new double[argCurrentSpectrum.WaveArray.Length];

                for (var i = 0; i < argCurrentSpectrum.WaveArray.Length; i += 2)
                {
                    myNewSpectrum.WaveArray[i] = argCurrentSpectrum.WaveArray[i];
                    myNewSpectrum.WaveArray[i + 1] = argCurrentSpectrum.WaveArray[i + 1] *
                                                        (bUseTransmissionSpectrum ? simpleCoating[1] / 100d :
                                                        simpleCoating[0] / 100d);
                }
            }
        }
        else if (bFirstSubRay)
        {
            myNewSpectrum.WaveArray = new double[argCurrentSpectrum.WaveArray.Length];

            for (var i = 0; i < argCurrentSpectrum.WaveArray.Length; i += 2)
            {
                myNewSpectrum.WaveArray[i] = argCurrentSpectrum.WaveArray[i];
                myNewSpectrum.WaveArray[i + 1] = argCurrentSpectrum.WaveArray[i + 1] * dCoefficient;
            }
        }
        else //subray 2+ auf den Sichtflächen werden vom Material beeinflusst 
        {
            myNewSpectrum.WaveArray = new double[argCurrentSpectrum.WaveArray.Length];

            for (var i = 0; i < argCurrentSpectrum.WaveArray.Length; i += 2)
            {
                // Only the wavelength changes between iterations; the fixed factor and the
                // material's transmission coefficient go into GetAbsorptionCoefficient, and
                // CalculateRemainingIntensity applies the result over argDistance.
                double factorInputByCoefficient = 0.01;
                double transmissionCoefficient = occMaterial.GetTransmissionCoefficient(argCurrentSpectrum.WaveArray[i], 10.0, 0.0001);

                myNewSpectrum.WaveArray[i]= argCurrentSpectrum.WaveArray[i];

                myNewSpectrum.WaveArray[i + 1] = argCurrentSpectrum.WaveArray[i + 1] *
                                                        dCoefficient *
                                                        TORDARIX_Utility.CalculateRemainingIntensity(
                                                                            TORDARIX_Utility.GetAbsorptionCoefficient(factorInputByCoefficient, transmissionCoefficient), argDistance
                                                                            );
            }
        }

        // Only the override colour settings are carried over from the incoming spectrum.
        myNewSpectrum.OverrideColor = argCurrentSpectrum.OverrideColor;
        myNewSpectrum.UseOverrideColor = argCurrentSpectrum.UseOverrideColor;

        return myNewSpectrum;
    }

    internal static double[] DecodeSimpleCoating(string argSimpleCoatingString)
    {
        try
        {
            var args = argSimpleCoatingString.Split([":", " "], StringSplitOptions.None);

            return [Convert.ToDouble(args[2]),
                                    Convert.ToDouble(args[5]),
                                    Convert.ToDouble(args[8])];
        }
        catch (Exception Ex)
        {
            TORDARIX_Utility.LogException(Ex);
            TORDARIX_Utility.Log("Exception in TORDARIX_Beam > DecodeSimpleCoating");
            return [0, 100.0, 0];
        }
    }

    /// <summary>
    /// Writes exactly the layout that DecodeSimpleCoating expects, using the shared static builder.
    /// </summary>
    internal static string EncodeSimpleCoating(double[] argSimpleCoatingValues)
    {
        sb = new ();

        sb.Append("R: ");
        sb.Append(argSimpleCoatingValues[0].ToString());
        sb.Append(" T: ");
        sb.Append(argSimpleCoatingValues[1].ToString());
        sb.Append(" A: ");
        sb.Append(argSimpleCoatingValues[2].ToString());

        return sb.ToString();
    }

    /// <summary>
    /// Inserts the three strings verbatim, so they must already be numbers that DecodeSimpleCoating
    /// can parse.
    /// </summary>
    internal static string EncodeSimpleCoating(string[] argSimpleCoatingValues)
    {
        sb = new ();

        sb.Append("R: ");
        sb.Append(argSimpleCoatingValues[0]);
        sb.Append(" T: ");
        sb.Append(argSimpleCoatingValues[1]);
        sb.Append(" A: ");
        sb.Append(argSimpleCoatingValues[2]);

        return sb.ToString();
    }

    internal static TORDARIX_Spectrum MultiplySpectrum;
    private static StringBuilder? sb;

    /// <summary>
    /// Scales every value by the coefficient and copies LuminousEfficacy and the override colour.
    /// The result is also left in the static MultiplySpectrum field until the next call.
    /// </summary>
    internal static TORDARIX_Spectrum MultiplySpectrumIntensity(TORDARIX_Spectrum originalSpectrum, double intensityCoefficient)
    {
        MultiplySpectrum = new TORDARIX_Spectrum();
        MultiplySpectrum.WaveArray = new double[originalSpectrum.WaveArray.Length];

        for (var i = 0; i < originalSpectrum.WaveArray.Length; i += 2)
        {
            MultiplySpectrum.WaveArray[i] = originalSpectrum.WaveArray[i];
            MultiplySpectrum.WaveArray[i + 1] = originalSpectrum.WaveArray[i + 1] * intensityCoefficient;
        }

        MultiplySpectrum.LuminousEfficacy = originalSpectrum.LuminousEfficacy;
        MultiplySpectrum.UseOverrideColor = originalSpectrum.UseOverrideColor;
        MultiplySpectrum.OverrideColor = originalSpectrum.OverrideColor;

        return MultiplySpectrum;
    }

    private static TORDARIX_Spectrum oReturnSpectrum;

    /// <summary>
    /// Transformiert ein vorhandenes Spektrum in die gewünschte Intensität. Dabei bleibt das ursprüngliche Spektrum quasi flächentreu. Nur die Werte werden angepasst.
    /// </summary>
    /// <param name="argOverallIntensity"></param>
    /// <param name="argBaseSpectrum"></param>
    /// <returns></returns>
    internal static TORDARIX_Spectrum AdjustSpectrumIntensities(double argOverallIntensity, TORDARIX_Spectrum argBaseSpectrum)
    {
        // The factor rescales the spectrum so that its RelativePower is matched to the requested
        // total. For example, a RelativePower of 50 and a target of 100 give a factor of 2, and
        // every value doubles. A RelativePower of 0 makes the factor infinite or NaN.
        var lIntensityFactor = argOverallIntensity / argBaseSpectrum.RelativePower;

        oReturnSpectrum = new TORDARIX_Spectrum();

        var varray = new double[argBaseSpectrum.WaveArray.Length];

        for (var i = 0; i < argBaseSpectrum.WaveArray.Length; i += 2)
        {
            varray[i] = argBaseSpectrum.WaveArray[i];
            varray[i + 1] = argBaseSpectrum.WaveArray[i + 1] * lIntensityFactor;
        }

        oReturnSpectrum.WaveArray = varray;

        oReturnSpectrum.OverrideColor = argBaseSpectrum.OverrideColor;

        oReturnSpectrum.UseOverrideColor = argBaseSpectrum.UseOverrideColor;

        return oReturnSpectrum;
    }

    /// <summary>
    /// Multipliziert ein Spektrum mit einer Zahl. Damit ist ein Spektrum unterschiedlich in seiner Intensität skalierbar. Auch hier erfolgt der Eingriff korrekt flächentreu.
    /// </summary>
    /// <param name="argBaseSpectrum"></param>
    /// <param name="percentValue"></param>
    /// <returns></returns>
    internal static TORDARIX_Spectrum AdjustSpectrumIntensities(TORDARIX_Spectrum argBaseSpectrum, double percentValue)
    {
        // percentValue is used as a plain multiplier and is not divided by 100, so 0.5 halves
        // every value.
        oReturnSpectrum = new TORDARIX_Spectrum();

        var varray = new double[argBaseSpectrum.WaveArray.Length];

        for (int i = 0; i < argBaseSpectrum.WaveArray.Length; i += 2)
        {
            varray[i] = argBaseSpectrum.WaveArray[i];
            varray[i + 1] = argBaseSpectrum.WaveArray[i + 1] * percentValue;
        }

        oReturnSpectrum.WaveArray = varray;
        oReturnSpectrum.OverrideColor = argBaseSpectrum.OverrideColor;
        oReturnSpectrum.UseOverrideColor = argBaseSpectrum.UseOverrideColor;

        return oReturnSpectrum;
    }


    #endregion

}

/// <summary>
/// Pairs a sub-ray spectrum ID with its spectrum through public fields.
/// </summary>
[Serializable()]
public class SpectrumAndId
{
    public int id;
    public TORDARIX_Spectrum spectrum;

    public SpectrumAndId()
    {
    }

    public SpectrumAndId(int id, TORDARIX_Spectrum spectrum)
    {
        this.id = id;
        this.spectrum = spectrum;
    }
}
