/*
 * Names the quantities a detector can output, from flux and spot to three incident direction
 * values.
 */
namespace RayTracerData
{
    public enum DetectorOutput
    {
        doFlux,
        doSpot,
        doWavelength,
        doPOId,
        doMediumId,
        doLastTau,
        doIncidentDirectionA,
        doIncidentDirectionB,
        doIncidentDirectionC
    }
}
