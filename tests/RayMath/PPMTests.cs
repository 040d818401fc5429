/*
 * Creating, writing or closing a PPM with the Hot or Blue colour scale must throw
 * NotSupportedException. Afterwards the temporary file is deleted.
 */
using System;
using System.IO;
using RayTracerData;
using Xunit;

namespace Tests.RayMath
{
    public class PPMTests
    {
        [Theory]
        [InlineData(PlotColorScale.ColorScale_Hot)] [InlineData(PlotColorScale.ColorScale_Blue)]
        public void ScaleWithoutColoursIsRefusedNotWrittenAsEmptySamples(PlotColorScale scale)
        {
            string f = Path.Combine(Path.GetTempPath(), "ppm_" + scale + ".ppm");
            Assert.Throws<NotSupportedException>(() => { var p = new PPM(f, 2, 2, scale); p.Write(new double[2, 2], 0, 1); p.Close(); });
            File.Delete(f);
        }
    }
}
