/*
 * A light ray that comes from an IES light distribution and carries its candela value, start lumen
 * and solid angle. GetSolidAngle gives the solid angle of the band around one vertical angle,
 * split evenly across the horizontal angles. GetLightData finds the sub-ray that hit a detector
 * and adds up the path length from the source. It adds this ray's sub-rays and, through
 * RecurseParents, each ancestor's sub-rays up to the point where the child branched off. It then
 * gives candela as the sub-ray spectrum's power times its luminous efficacy over SolidAngle, and
 * lux as candela over the squared, scaled length. SolidAngle must be set before GetLightData is
 * called.
 */
using System;
using System.Collections.Generic;


namespace ralneDex;

[Serializable()]
public class TORDARIX_IES_LightRay : TORDARIX_LightRay
{
    private double _candelaValue;
    private double _startLumen;
    private double _solidAngle;

    public double StartLumen
    {
        get => _startLumen;
        set => _startLumen = value;
    }

    public double SolidAngle
    {
        get => _solidAngle;
        set => _solidAngle = value;
    }

    public double CandelaValue
    {
        get => _candelaValue;
        set => _candelaValue = value;
    }

    public TORDARIX_IES_LightRay(TORDARIX_LightRay parentRay) : base(parentRay) { }

    public TORDARIX_IES_LightRay(TORDARIX_Beam parent) : base(parent)
    {

    }

    /// <summary>
    /// The band edges lie halfway to each neighbouring angle, and at either end of the list the
    /// edge is the angle itself. For angles [0, 10, 20] at index 1 the band is 5° to 15°, giving
    /// 2π(cos 5° − cos 15°) ≈ 0.190 sr, or about 0.0475 sr for 4 horizontal angles. The angles must
    /// ascend for the result to be positive.
    /// </summary>
    public static double GetSolidAngle(List<double> AllVerticalAnglesInDegree, int TargetVerticalAngleIndex, int NumberOfHorizontalAngles)
    {
        double CurrentVerticalAngle;
        double NextVerticalAngle = 0.0;
        double PreviousVerticalAngle = 0.0;
        double BottomVerticalAngle;
        double TopVerticalAngle;

        CurrentVerticalAngle = AllVerticalAnglesInDegree[TargetVerticalAngleIndex];
        if (AllVerticalAnglesInDegree.Count > TargetVerticalAngleIndex + 1)
        {
            NextVerticalAngle = AllVerticalAnglesInDegree[TargetVerticalAngleIndex + 1];
        }
        else
        {
            NextVerticalAngle = CurrentVerticalAngle;
        }
        if (TargetVerticalAngleIndex - 1 >= 0)
        {
            PreviousVerticalAngle = AllVerticalAnglesInDegree[TargetVerticalAngleIndex - 1];
        }
        else
        {
            PreviousVerticalAngle = CurrentVerticalAngle;
        }
        BottomVerticalAngle = PreviousVerticalAngle + (CurrentVerticalAngle - PreviousVerticalAngle) / 2.0;
        TopVerticalAngle = NextVerticalAngle + (CurrentVerticalAngle - NextVerticalAngle) / 2.0;
        BottomVerticalAngle = BottomVerticalAngle / 180.0 * Math.PI;
        TopVerticalAngle = TopVerticalAngle / 180.0 * Math.PI;
        return 2 * Math.PI * (Math.Cos(BottomVerticalAngle) - Math.Cos(TopVerticalAngle)) / (double)NumberOfHorizontalAngles;
    }

    /// <summary>
    /// Searches from the last sub-ray backwards, so the last sub-ray that hit the detector is used,
    /// unlike the first-match lookup in TORDARIX_Beam.
    /// </summary>
    public void GetLightData(string DetectorFaceGUID, ref double Lux, ref double Candela)
    {
        var FoundSubrayIndex = -1;
        double LengthOfRay;
        double LightPower;

        //Zuerst den finalen SubRay finden
        for (int SubRayIndex = SubRays.Count - 1; SubRayIndex >= 0; SubRayIndex += -1)
        {
            if (SubRays[SubRayIndex].DetectorFaceGUID == DetectorFaceGUID)
            {
                FoundSubrayIndex = SubRayIndex;
                break;
            }
        }
        LengthOfRay = 0.0;
        if (FoundSubrayIndex > -1)
        {
            for (int SubRayIndex = FoundSubrayIndex; SubRayIndex >= 0; SubRayIndex += -1)
            {
                LengthOfRay += TORDARIX_Math.PointDistance(SubRays[SubRayIndex].EndVertex, SubRays[SubRayIndex].StartVertex);
            }

        }
        else
        {
            Lux = 0.0;
            Candela = 0.0;
            return;
        }
        //Nun alle ParentStrahlen entlang laufen und die gesamte Distanz ermitteln
        if (ParentRay != null)
        {
            RecurseParents(ref LengthOfRay, ParentRay, ParentSubRayIndex);
        }
        // The summed length is divided by 100 before it is squared; for example, 250 becomes 2.5,
        // and lux is then candela / 6.25.
        LengthOfRay = LengthOfRay / 100.0;
        LightPower = Parent.SubRaySpectrums[SubRays[FoundSubrayIndex].SubRaySpectrumID].RelativePower * Parent.SubRaySpectrums[SubRays[FoundSubrayIndex].SubRaySpectrumID].LuminousEfficacy;
        // A SolidAngle of 0 makes Candela and Lux infinite.
        Candela = LightPower / SolidAngle;
        Lux = Candela / (LengthOfRay * LengthOfRay);

    }

    public void GetLightData(TORDARIX_SubRay argDetectorSubRay, ref double Lux, ref double Candela)
    {
        // A sub-ray that is not in this ray's list gives zero lux and candela.
        var foundSubrayIndex = SubRays.IndexOf(argDetectorSubRay);

        double LengthOfRay;
        double LightPower;

        LengthOfRay = 0.0;
        if (foundSubrayIndex > -1)
        {
            for (int SubRayIndex = foundSubrayIndex; SubRayIndex >= 0; SubRayIndex += -1)
            {
                LengthOfRay += TORDARIX_Math.PointDistance(SubRays[SubRayIndex].EndVertex, SubRays[SubRayIndex].StartVertex);
            }

        }
        else
        {
            Lux = 0.0;
            Candela = 0.0;
            return;
        }
        //Nun alle ParentStrahlen entlang laufen und die gesamte Distanz ermitteln
        if (ParentRay != null)
        {
            RecurseParents(ref LengthOfRay, ParentRay, ParentSubRayIndex);
        }
        LengthOfRay = LengthOfRay / 100.0;
        LightPower = Parent.SubRaySpectrums[SubRays[foundSubrayIndex].SubRaySpectrumID].RelativePower * Parent.SubRaySpectrums[SubRays[foundSubrayIndex].SubRaySpectrumID].LuminousEfficacy;
        Candela = LightPower / SolidAngle;
        Lux = Candela / (LengthOfRay * LengthOfRay);
    }

    /// <summary>
    /// Adds the parent's sub-rays from the one this ray branched from back to index 0, then repeats
    /// for that parent's own parent until a ray without a parent is reached.
    /// </summary>
    void RecurseParents(ref double overallLength, TORDARIX_LightRay parentRay, int parentSubRayIndex)
    {
        for (int SubRayIndex = parentSubRayIndex; SubRayIndex >= 0; SubRayIndex += -1)
        {
            overallLength += TORDARIX_Math.PointDistance(parentRay.SubRays[SubRayIndex].EndVertex, parentRay.SubRays[SubRayIndex].StartVertex);
        }
        if (parentRay.ParentRay != null)
        {
            RecurseParents(ref overallLength, parentRay.ParentRay, parentRay.ParentSubRayIndex);
        }
    }
}
