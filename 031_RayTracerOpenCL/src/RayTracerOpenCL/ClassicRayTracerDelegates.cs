using System.Drawing;

namespace RayTracerOpenCL
{
    // Callbacks with which ClassicRayTracer reports to its host form.

    /// <summary>A measured figure: rays processed, or kernel time in milliseconds.</summary>
    public delegate void DProfiling(long value);

    public delegate void DSimulationDescription(string description);

    /// <summary>The detector image of the last simulation.</summary>
    public delegate void DShowResult(Bitmap detectorImage);

    /// <summary>Brightness profiles along the row and down the column through the axis centre.</summary>
    public delegate void DShowGraphs(Bitmap xAxisGraph, Bitmap yAxisGraph);

    /// <summary>Minimum, maximum and total detector flux, averaged over the simulations run.</summary>
    public delegate void DShowFlux(double min, double max, double total);
}
