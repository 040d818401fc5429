/*
 * Splits a flat array of eight-value ray records into separate arrays for start points,
 * directions, flux and ids, then writes them to XML at the given path. Each record holds three
 * start coordinates, three direction components, one flux and one id.
 */
using System;

[Serializable]
public class ExportData
{
    public static void SaveToFile(string path, double[] rawData)
    {
        ExportData e = new ExportData();

        // Integer division drops a trailing partial record: 20 input values give 2 records, so 6
        // coordinates, and the loop skips the last 4.
        double[] newRawData = new double[rawData.Length / 8*3];
        double[] newRawDirection = new double[rawData.Length / 8 * 3];
        double[] newRawFlux = new double[rawData.Length / 8];
        double[] newRawId = new double[rawData.Length / 8];
        for (long n=0; n + 8 <= rawData.Length; n+=8)
        {
            newRawData[(n/8)*3+0] = rawData[n+0];
            newRawData[(n / 8) * 3 + 1] = rawData[n + 1];
            newRawData[(n / 8) * 3 + 2] = rawData[n + 2];
            newRawDirection[(n / 8) * 3 + 0] = rawData[n + 3];
            newRawDirection[(n / 8) * 3 + 1] = rawData[n + 4];
            newRawDirection[(n / 8) * 3 + 2] = rawData[n + 5];
            newRawFlux[(n / 8)] = rawData[n + 6];
            newRawId[(n / 8)] = rawData[n + 7];
        }


        e.startpoints = newRawData;
        e.directions = newRawDirection;
        e.fluxs = newRawFlux;
        // The int cast truncates each id toward zero.
        e.rayIds = Array.ConvertAll(newRawId, x=>(int)x);

        ralneDex.FX64_Serialization.writeXML<ExportData>(e, path);
    }

    public double[] startpoints;
    public double[] directions;
    public double[] fluxs;
    public int[] rayIds;
}
