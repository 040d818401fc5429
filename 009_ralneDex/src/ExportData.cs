/*
 * Splits a flat array of eight-value ray records into parallel start point, direction, flux and id
 * arrays, then passes them to FX64_Serialization.writeXML with the given path.
 */
using System;
using ralneDex;

[Serializable]
public class ExportData
{
    public double[] startpoints;

    public double[] directions;

    public double[] fluxs;

    public int[] rayIds;

    public ExportData()
    {

    }
    public static void SaveToFile(string path, double[] rawData)
    {
        ExportData exp = new ExportData();
        // Each record is eight doubles, so a 17-value input gives two records (arrays of 6, 6, 2,
        // 2) and the leftover value is skipped.
        exp.startpoints = new double[(rawData.Length / 8) * 3];
        exp.directions = new double[(rawData.Length / 8) * 3];
        exp.fluxs = new double[rawData.Length / 8];
        exp.rayIds = new int[rawData.Length / 8];

        for(long i=0; i + 7 < rawData.Length; i += 8)
        {
            exp.startpoints[(i/8)*3] = rawData[i];
            exp.startpoints[((i / 8) * 3)+1] = rawData[i+1];
            exp.startpoints[((i / 8) * 3)+2] = rawData[i + 2];
            exp.directions[(i / 8) * 3] = rawData[i+3];
            exp.directions[((i / 8) * 3) + 1] = rawData[i + 4];
            exp.directions[((i / 8) * 3) + 2] = rawData[i + 5];
            exp.fluxs[i/8] = rawData[i+6];
            // The id arrives as a double and the cast drops any fractional part.
            exp.rayIds[i/8] = (int)rawData[i+7];


        }

        FX64_Serialization.writeXML(exp, path);
    }
}
